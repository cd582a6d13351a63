/*
 * Builds a list entry for one file to attach to a bug report. The path constructor records the
 * full path, the bare file name and the size in megabytes, and shows the name through the
 * ButtonText dependency property; the parameterless constructor leaves the path and name empty and
 * the size at zero.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace CameraUI
{
    /// <summary>
    /// Interaction logic for BugReportUploadItem.xaml
    /// </summary>
    public partial class BugReportUploadItem : UserControl
    {
        public string fullPath = "";
        public string fileName = "";
        public double fileSize;

        public BugReportUploadItem()
        {
            InitializeComponent();
        }
        public BugReportUploadItem(string fullPath)
        {
            InitializeComponent();
            this.fullPath = fullPath;
            fileName = Path.GetFileName(fullPath);
            // The size is read from disk here, so a path that cannot be read makes the constructor
            // throw.
            fileSize = GetFileSizeMb(fullPath);
            ButtonText = fileName;
        }
        double GetFileSizeMb(string path)
        {
            FileInfo finfo = new FileInfo(path);
            long byteSize = finfo.Length;
            // Bytes are divided by 1024 twice; for example, 3,145,728 bytes gives 3.0.
            return byteSize / 1024.0f / 1024.0f;
            
        }
        #region ButtonText Property
        public string ButtonText
        {
            get { return (string)GetValue(ButtonTextProperty); }
            set { SetValue(ButtonTextProperty, value); }
        }

        public static readonly DependencyProperty ButtonTextProperty =
                DependencyProperty.Register("ButtonText", typeof(string),
                typeof(BugReportUploadItem));

        #endregion ButtonText Property
    }
}
