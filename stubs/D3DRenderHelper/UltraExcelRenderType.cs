// Stand-in for the renderer library's render-mode enum (D3DRender.UltraExcelRenderType).
namespace D3DRender
{
    public enum UltraExcelRenderType
    {
        ForceDirectX
    }
}
