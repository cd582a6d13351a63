/*
 * Fields of an image generation request: prompt, count n, size, product and version.
 */
namespace RalbeRex
{
    public struct GenerateImageRequestBody
    {
        public string prompt;
        public int n;
        public string size;
        public string product;
        public string version;
    }
}
