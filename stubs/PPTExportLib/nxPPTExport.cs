// Stand-in for the PowerPoint slide exporter (PPTExportLib.nxPPTExport). It drives an installed
// PowerPoint through COM automation and saves each slide as a PNG in StrTempPath; where PowerPoint is
// not installed, Export throws.
using System;
using System.IO;
using System.Threading;
using Microsoft.Win32;

namespace PPTExportLib
{
    public class nxPPTExport
    {
        public bool bDoXML;
        public string StrPPTFile;
        public string StrTempPath;
        public string StrOutputFile;
        public volatile bool pauseExport;
        public volatile bool cancelExport;

        private dynamic m_application;

        /// <summary>
        /// The registered PowerPoint automation version, e.g. "PowerPoint.Application.16", or "" when
        /// none is registered.
        /// </summary>
        public string GetPptComponentVersion()
        {
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"PowerPoint.Application\CurVer"))
            {
                return key?.GetValue(null) as string ?? "";
            }
        }

        /// <summary>
        /// Exports every slide, reporting each slide's share of 100 percent through progress. Waits
        /// while pauseExport is set and stops when cancelExport is set.
        /// </summary>
        public void Export(Action<float> progress)
        {
            Type type = Type.GetTypeFromProgID("PowerPoint.Application");
            if (type == null)
            {
                throw new InvalidOperationException("PowerPoint is not installed.");
            }
            m_application = Activator.CreateInstance(type);
            // ReadOnly, Untitled and WithWindow are Office tri-state values: -1 true, 0 false.
            dynamic presentation = m_application.Presentations.Open(StrPPTFile, -1, 0, 0);
            try
            {
                int count = presentation.Slides.Count;
                for (int i = 1; i <= count && !cancelExport; i++)
                {
                    while (pauseExport && !cancelExport)
                    {
                        Thread.Sleep(100);
                    }
                    if (cancelExport)
                    {
                        break;
                    }
                    presentation.Slides[i].Export(Path.Combine(StrTempPath, string.Format("Slide{0:D3}.png", i)), "PNG");
                    progress(100f / count);
                }
            }
            finally
            {
                presentation.Close();
            }
        }

        public void Close()
        {
            if (m_application != null)
            {
                m_application.Quit();
                m_application = null;
            }
        }
    }
}
