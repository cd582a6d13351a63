/*
 * Gathers diagnostics and sends a support report from a WPF window. Construction fills in the
 * user's email and starts a background job that copies recent logs, exports warning-and-worse
 * Application events and writes a DirectX diagnostic report into a temp staging folder. The user
 * can attach image or zip files up to a size limit, and any valid email triggers a lookup of that
 * user's earlier support cases for the case picker. Send validates the form, reads the controls on
 * the UI thread, then a background worker waits for collection, zips the staging folder and the
 * newest crash dumps, and passes everything to the application's SendReport. The isCollectingInfo
 * flag links the collection job to the send worker, and MilerelCrashDumpFolderPath links the send
 * worker to its completion handler, which cleans up and reports the outcome.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Resources;
using System.Security;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using RalbeRex;
using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;
using ComboBoxItem = System.Windows.Controls.ComboBoxItem;
using Environment = System.Environment;
using messagebox = System.Windows.MessageBox;
using Microsoft.Win32;
using Path = System.IO.Path;
using psy;
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace CameraUI
{
    public partial class BugReport : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Folder searched for the newest dump of this UI; the trailing backslash lets paths be
        /// built by concatenation.
        /// </summary>
        private string _crashdumpspanelFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\CrashDumps\";
        /// <summary>
        /// Windows Error Reporting LocalDumps key for the service executable; its DumpFolder value
        /// gives where the service's dumps are written.
        /// </summary>
        private const string _crashdumpserviceRegistry = @"SOFTWARE\Microsoft\Windows\Windows Error Reporting\LocalDumps\PsyFrameGrabberService.exe";
        /// <summary>
        /// Staging folder filled by CollectDebugInformation, zipped at send time and deleted by
        /// ClearTempData; its trailing backslash is relied on when file names are appended.
        /// </summary>
        private readonly string _informationFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Temp\milerel_debug\";
        /// <summary>
        /// Set by the send worker to a subfolder of the crash dump folder; it stays empty until a
        /// send with attached info, so the cleanup checks on an empty path find nothing.
        /// </summary>
        private string MilerelCrashDumpFolderPath = string.Empty;
        private const string MilerelCrashDumpOutZip = "milerel_crashdump.zip";
        /// <summary>
        /// The staging zip is written beside the staging folder rather than inside it, so the
        /// folder being zipped does not contain its own archive.
        /// </summary>
        private readonly string _outZip = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Temp\milerel_debug.zip";
        /// <summary>
        /// Set true by the collection worker and false when it completes or when the window closes;
        /// the send worker polls it before zipping.
        /// </summary>
        private bool isCollectingInfo;
        /// <summary>
        /// The selected topic tag fills {0} and the user's email fills {1}.
        /// </summary>
        private const string TITLE_FORMAT = "[ChromaCam Support][CCWin][Topic: {0}] from {1}";
        private const string CONTENT_FORMAT = "Customer email: {0}\r\n{1}";
        /// <summary>
        /// Filled with the rounded TotalFileSize, e.g. 3.73 gives "3.73 MB/5 MB".
        /// </summary>
        private const string FILE_SIZE_FORMAT = "{0} MB/5 MB";
        private const double MAX_ATTACH_SIZE = 5; // mb
        /// <summary>
        /// Kept as a field so CancelSendingEmailButton_Click can cancel the worker of the latest
        /// send.
        /// </summary>
        private BackgroundWorker bgwSendingEmail;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is copied to a local first so an unsubscribe between the null check and the
        /// call cannot cause a null invocation.
        /// </summary>
        protected virtual void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Raised with the new bool value as sender, not the window.
        /// </summary>
        public event EventHandler IsHideSendingReportChanged;

        /// <summary>
        /// Receives the deserialized case list from the lookup worker and is read by its completion
        /// handler.
        /// </summary>
        private ObservableCollection<SupportCase> ressultSupportCase = new ObservableCollection<SupportCase>();
        private ObservableCollection<BugReportUploadItem> _uploadFilesCollection = new ObservableCollection<BugReportUploadItem>();
        public ObservableCollection<BugReportUploadItem> UploadFilesCollection
        {
            get
            {
                return _uploadFilesCollection;
            }
            set
            {
                _uploadFilesCollection = value;
            }
        }
        private ObservableCollection<SupportCase> _supportCaseCollection = new ObservableCollection<SupportCase>();
        public ObservableCollection<SupportCase> SupportCaseCollection
        {
            get
            {
                return _supportCaseCollection;
            }
            set
            {
                _supportCaseCollection = value;
            }
        }

        private double _totalFileSize = 0;

        /// <summary>
        /// Running size of the attached user files, which ValidateForm compares with
        /// MAX_ATTACH_SIZE.
        /// </summary>
        public double TotalFileSize
        {
            get
            {
                return _totalFileSize;
            }
            set
            {
                // Each assignment rounds to two places and refreshes the display text, e.g. 1.234
                // + 2.5 is stored as 3.73.
                _totalFileSize = Math.Round(value, 2);
                TextFileSize = String.Format(FILE_SIZE_FORMAT, _totalFileSize);
            }
        }

        private string _textFileSize = "";

        public string TextFileSize
        {
            get { return _textFileSize; }
            set
            {
                _textFileSize = value;
                OnPropertyChanged("TextFileSize");
            }
        }

        private bool _sendingReport = false;

        public bool SendingReport
        {
            get { return _sendingReport; }
            set
            {
                _sendingReport = value;
                OnPropertyChanged("SendingReport");
            }
        }

        private bool _IsHideSendingReport = false;

        public bool IsHideSendingReport
        {
            get { return _IsHideSendingReport; }
            set
            {
                // Returning on an unchanged value keeps the property and custom events from firing
                // twice.
                if (_IsHideSendingReport == value) return;
                _IsHideSendingReport = value;
                OnPropertyChanged("IsHideSendingReport");
                if (IsHideSendingReportChanged != null)
                    IsHideSendingReportChanged(value, new EventArgs());
            }
        }

        /// <summary>
        /// Collection starts here so logs and diagnostics are gathered while the user is still
        /// filling the form.
        /// </summary>
        public BugReport()
        {
            InitializeComponent();
            InitBugReportForm();
            CollectDebugInformation();
        }

        private void btnUpload_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = "Images, Zip (*.png, *.jpg, *.zip)|*.png;*.jpg;*.zip";
            fileDialog.Multiselect = true;
            if (fileDialog.ShowDialog() == true)
            {
                foreach (string fileName in fileDialog.FileNames)
                {
                    // Duplicates are detected by full path; a file with the same name from another
                    // folder is accepted and renamed at send time.
                    if (!IsNewItem(fileName))
                    {
                        continue;
                    }
                    var item = CreateUploadItem(fileName);
                    UploadFilesCollection.Add(item);
                    // DeleteButton_Click subtracts the same fileSize, keeping the total in step
                    // with the list.
                    TotalFileSize = TotalFileSize + item.fileSize;
                }
                stkUploadFile.Visibility = Visibility.Visible;
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the flag also lets a pending send wait loop stop waiting.
            isCollectingInfo = false;
            ClearTempData();
            Close();
        }

        /// <summary>
        /// Reads all form values on the UI thread before starting the worker, because WPF controls
        /// cannot be touched from the worker thread.
        /// </summary>
        private void btnSend_Click(object sender, RoutedEventArgs e)
        {
            if (!ValidateForm())
            {
                return;
            }

            SendingReport = true;
            string topic = "";
            string userEmail = "";
            string message = "";
            string emailTitle = "";
            string emailContent = "";
            string supportCase = "";

            if (cboTopic != null)
            {
                // The topic sent is the selected item's Tag, not its displayed text.
                ComboBoxItem selectedTopic = (ComboBoxItem)cboTopic.SelectedItem;
                topic = (string)selectedTopic.Tag;
            }

            if (txtYourEmail != null)
            {
                userEmail = txtYourEmail.Text;
            }

            if (txtYourMessage != null)
            {
                message = txtYourMessage.Text;
            }

            if (cboSupportCase != null)
            {
                // A null selection, as before any case lookup, leaves supportCase empty; the "new
                // case" placeholder also carries an empty case_no.
                SupportCase _case = (SupportCase)cboSupportCase.SelectedItem;
                if(_case != null)
                {
                    supportCase = _case.case_no;
                }
              
            }

            bool isAttachLog = false;
            // Log attachment is opt-in; when unchecked the worker skips all zipping and crash dump
            // handling.
            if (cbxAttachInfo != null)
            {
                if(cbxAttachInfo.IsChecked == true)
                {
                    isAttachLog = true;
                }
            }

            // Keyed by file name, not by path. Two uploads with the same name from different
            // folders get a numbered name, so both are kept.
            Dictionary<string, string> attachments = new Dictionary<string, string>();
            foreach (var item in UploadFilesCollection)
            {
                string key = item.fileName;
                // Example: three uploads named log.png are keyed log.png, log (2).png and log
                // (3).png.
                for (int n = 2; attachments.ContainsKey(key); n++)
                {
                    key = Path.GetFileNameWithoutExtension(item.fileName) + " (" + n + ")" + Path.GetExtension(item.fileName);
                }
                attachments.Add(key, item.fullPath);
            }

            if (bgwSendingEmail != null)
            {
                bgwSendingEmail = null;
            }

            bool isSuccess = false;
            bool isCancel = false;
            SendEmailResult ser = new SendEmailResult();

            // A fresh worker is created for every send.
            bgwSendingEmail = new BackgroundWorker();
            bgwSendingEmail.WorkerSupportsCancellation = true;
            bgwSendingEmail.DoWork += (((obj, ew) =>
            {
                // Runs on the worker thread; attachments and the captured locals are shared with
                // the completion handler.
                if (isAttachLog && Directory.Exists(_informationFolder))
                {
                    // Polls every 100 ms up to 100 times, so it waits about 10 seconds at most for
                    // collection before zipping whatever is there.
                    for (int i = 100; isCollectingInfo && i > 0; i--)
                    {
                        Thread.Sleep(100);
                    }
                    // Any failure in this block is swallowed, so the report is still sent with
                    // whatever attachments were added before the failure.
                    try
                    {
                        // ZipFile.CreateFromDirectory throws if the target file already exists, so
                        // an older zip is removed first.
                        if (File.Exists(_outZip))
                        {
                            File.Delete(_outZip);
                        }
                        ZipFile.CreateFromDirectory(_informationFolder, _outZip);

                        // A user upload with the same name as the log zip is replaced by the
                        // generated zip.
                        if (attachments.ContainsKey(Path.GetFileName(_outZip)))
                        {
                            attachments.Remove(Path.GetFileName(_outZip));
                        }
                        attachments.Add(Path.GetFileName(_outZip), _outZip);

                        // When the registry value is missing, this is empty, GetNewestFile returns
                        // empty and File.Exists below is false, so only the "can not find" log
                        // line is written.
                        string _filepath_service = ReadRegistry(_crashdumpserviceRegistry, "DumpFolder");
                        string Crashdumpservice = GetNewestFile(_filepath_service, "PsyFrameGrabberService*.dmp");

                        string Crashdumppanel = GetNewestFile(_crashdumpspanelFolder, "Milerel ChromaCam*.dmp");

                        // The newest service and panel dumps are copied into this subfolder,
                        // skipping any copy already present, and the subfolder is then zipped as
                        // one attachment.
                        MilerelCrashDumpFolderPath = Path.Combine(_crashdumpspanelFolder, "Milerel_CrashDump");
                        if (!Directory.Exists(MilerelCrashDumpFolderPath))
                        {
                            Directory.CreateDirectory(MilerelCrashDumpFolderPath);
                        }

                        if (File.Exists(Crashdumpservice))
                        {
                            string fileservice = Path.Combine(MilerelCrashDumpFolderPath, Path.GetFileName(Crashdumpservice));
                            if (!File.Exists(fileservice))
                            {
                                File.Copy(Crashdumpservice, fileservice);
                            }
                            (Application.Current as App).getControlPanel().WriteLog("Add service dump file: " + Crashdumpservice, Severity.DEBUG);
                        }
                        else
                        {
                            (Application.Current as App).getControlPanel().WriteLog("Can not find CrashdumperviceFile", Severity.DEBUG);
                        }

                        if (File.Exists(Crashdumppanel))
                        {
                            string filepannel = Path.Combine(MilerelCrashDumpFolderPath, Path.GetFileName(Crashdumppanel));
                            if (!File.Exists(filepannel))
                            {
                                File.Copy(Crashdumppanel, filepannel);
                            }
                            (Application.Current as App).getControlPanel().WriteLog("Add panel dump file: " + Crashdumppanel, Severity.DEBUG);
                        }
                        else
                        {
                            (Application.Current as App).getControlPanel().WriteLog("Can not find CrashdumppanelFile", Severity.DEBUG);
                        }

                        // The dump zip sits beside the dump subfolder, and the completion handler
                        // deletes both.
                        var zipCrashdump = MilerelCrashDumpFolderPath + ".zip";
                        if (File.Exists(zipCrashdump))
                        {
                            File.Delete(zipCrashdump);
                        }
                        ZipFile.CreateFromDirectory(MilerelCrashDumpFolderPath, zipCrashdump);
                        attachments.Add(MilerelCrashDumpOutZip, zipCrashdump);
                    }
                    catch(Exception ex) {}
                }

                // Cancellation is honoured only here, after attachments are built; a cancel
                // requested once SendReport has started does not stop the send.
                if (((BackgroundWorker)obj).CancellationPending)
                {
                    isCancel = true;
                    return;
                }

                emailTitle = String.Format(TITLE_FORMAT, topic, userEmail);
                // The message is XML-escaped, so a user typing a<b sends a&lt;b, and the line
                // breaks in the body are later turned into <br>.
                emailContent = String.Format(CONTENT_FORMAT, userEmail, SecurityElement.Escape(message));

                string OSVersion = Environment.OSVersion.VersionString;
                (Application.Current as App).getControlPanel().WriteLog("Sending report...", Severity.DEBUG);
                // SendReport fills ser by reference with the HTTP result that the completion
                // handler checks; its bool return covers the call itself.
                isSuccess = (Application.Current as App).SendReport(
                    ref ser,
                    topic,
                    "ChromaCam",
                    OSVersion,
                    userEmail,
                    emailTitle,
                    emailContent.Replace("\r\n", "<br>"),
                    attachments,
                    supportCase
                );
                (Application.Current as App).getControlPanel().WriteLog("Sent report complete!", Severity.DEBUG);
            }));

            // Runs on the UI thread after the worker finishes, whatever the outcome, so the busy
            // state and hidden state are reset first.
            bgwSendingEmail.RunWorkerCompleted += ((obj, ew) =>
            {
                SendingReport = false;
                if (IsHideSendingReport == true)
                {
                    IsHideSendingReport = false;
                }

                // The dump zip and dump subfolder are removed on every outcome, including cancel
                // and failure.
                try
                {
                    if (File.Exists(MilerelCrashDumpFolderPath + ".zip"))
                    {
                        File.Delete(MilerelCrashDumpFolderPath + ".zip");
                    }
                    if (Directory.Exists(MilerelCrashDumpFolderPath))
                    {
                        Directory.Delete(MilerelCrashDumpFolderPath, true);
                    }
                }
                catch(Exception ex) { }

                // A cancelled send shows no message and leaves the window open.
                if (isCancel)
                {
                    return;
                }
               
                ResourceManager rm = new ResourceManager("CameraUI.MidaVik",
                                                        System.Reflection.Assembly.GetExecutingAssembly());
                // If DoWork threw, isSuccess stays false and the exception is shown; otherwise a
                // false return is reported as a network problem.
                if (!isSuccess)
                {
                    if (ew.Error != null)
                    {
                        ChromaCamMessageBox.Show(
                              String.Format(rm.GetString("bug_report_send_fail"), ew.Error.Message), "",
                              MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                    else
                    {
                        ChromaCamMessageBox.Show(rm.GetString("network_disruption_msg"), "",
                            MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                    return;
                }

                // Success needs both a true return and an HTTP 200 in ser; a server response body
                // is shown when present.
                if (ser.httpStatusCode != HttpStatusCode.OK)
                {
                    if (ser.resp != null)
                    {
                        ChromaCamMessageBox.Show(
                            String.Format(rm.GetString("bug_report_send_fail"), ser.resp), "",
                            MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                    else
                    {
                        ChromaCamMessageBox.Show(rm.GetString("could_not_sent_msg"), "",
                            MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                    return;
                }

                ChromaCamMessageBox.Show(rm.GetString("send_report_successfully"),"",
                    MessageBoxButton.OK, MessageBoxImage.Asterisk);
                // Only a successful send deletes the staged data and closes the window, so after a
                // failure the user can retry with the same files.
                isCollectingInfo = false;
                ClearTempData();
                Close();
            });

            if (!bgwSendingEmail.IsBusy)
            {
                bgwSendingEmail.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Opens the staging folder in the shell so the user can see what will be attached.
        /// </summary>
        private void tblAttachInfo_click(object sender, RoutedEventArgs e)
        {
            if(Directory.Exists(_informationFolder))
            {
                Process.Start(_informationFolder);
            }
        }

        /// <summary>
        /// The item's delete button is wired to this window, and DeleteButton_Click finds the item
        /// through the button's DataContext.
        /// </summary>
        private BugReportUploadItem CreateUploadItem(string path)
        {
            BugReportUploadItem uploadItem = new BugReportUploadItem(path)
            {
                Margin = new Thickness(5, 0, 2, 5)
            };

            uploadItem.DeleteButton.Click += this.DeleteButton_Click;
            return uploadItem;
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            Button deleteButton = sender as Button;
            BugReportUploadItem fileItemToDelete = deleteButton.DataContext as BugReportUploadItem;
            UploadFilesCollection.Remove(fileItemToDelete);
            // Keeps the total in step with the list; collapsing the panel when the list empties
            // mirrors btnUpload_Click showing it.
            TotalFileSize = TotalFileSize - fileItemToDelete.fileSize;

            if (UploadFilesCollection.Count == 0)
            {
                (stkUploadFile).Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The worker copies recent logs, exports events and runs dxdiag into the staging folder,
        /// and its completion clears isCollectingInfo for the send wait loop.
        /// </summary>
        private void CollectDebugInformation()
        {
            BackgroundWorker bgw = new BackgroundWorker();

            bgw.DoWork += ((obj, ew) =>
            {
                // The flag is raised inside the worker, so a send that starts before the worker
                // runs sees it as false and does not wait.
                isCollectingInfo = true;

                string milerelLocalData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Personify\";
                if (!Directory.Exists(_informationFolder))
                {
                    Directory.CreateDirectory(_informationFolder);
                }

                if (Directory.Exists(milerelLocalData))
                {
                    foreach (string file in Directory.GetFiles(milerelLocalData, "*.log"))
                    {
                        var lastModified = File.GetLastWriteTime(file);

                        // Only .log files written within the last 30 days are copied, and existing
                        // copies are overwritten.
                        DateTime _30DaysAgo = DateTime.Now.AddDays(-30);
                        if (lastModified > _30DaysAgo)
                        {
                            string newFilePath = _informationFolder + Path.GetFileName(file);
                            File.Copy(file, newFilePath, true);
                        }
                    }
                }

                Process p = new Process();
                ProcessStartInfo pInfo = new ProcessStartInfo();
                pInfo.WindowStyle = ProcessWindowStyle.Hidden;
                pInfo.FileName = "cmd.exe";
                // Exports Application events at levels 1 to 3 (critical, error, warning) within a
                // time window; %LocalAppData% is expanded by cmd, so this path must match
                // _informationFolder.
                pInfo.Arguments = @"/C wevtutil epl Application ""%LocalAppData%\Temp\milerel_debug\event.evtx"" /q:""*[System[(Level=1  or Level=2 or Level=3) and TimeCreated[timediff(@SystemTime) <= 604800000]]]""";
                p.StartInfo = pInfo;
                // The export is started but not waited on, unlike the dxdiag run, so event.evtx
                // may still be written after this worker finishes.
                p.Start();

                GetDxDiagInfo();
            });

            // Clearing the flag here ends the send worker's wait loop.
            bgw.RunWorkerCompleted += ((obj, ew) =>
            {
                isCollectingInfo = false;
                if (ew.Error != null || ew.Cancelled)
                {
                    (Application.Current as App).getControlPanel().WriteLog(ew.Error.Message, Severity.DEBUG);
                }
            });

            bgw.RunWorkerAsync();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// Deletion runs on a worker so closing the window is not blocked; failures are only
        /// logged.
        /// </summary>
        private void ClearTempData()
        {
            BackgroundWorker bgw = new BackgroundWorker();

            bgw.DoWork += ((obj, ew) =>
            {
                try
                {
                    if (Directory.Exists(_informationFolder))
                    {
                        Directory.Delete(_informationFolder, true);
                    }

                    if (File.Exists(_outZip))
                    {
                        File.Delete(_outZip);
                    }
                }
                catch (Exception exception)
                {
                    (Application.Current as App).getControlPanel().WriteLog(exception.Message, Severity.DEBUG);
                }
              
            });

            bgw.RunWorkerAsync();
        }

        private void InitBugReportForm()
        {
            SendingReport = false;
            App app = Application.Current as App;
            // Setting Text from code raises TextChanged, so a valid stored email starts the
            // support case lookup at once.
            this.txtYourEmail.Text = app.m_login_result.email;
        }

        /// <summary>
        /// The size limit is checked before the email, and only the first failure is shown; e.g.
        /// 5.01 fails while exactly 5 passes.
        /// </summary>
        private bool ValidateForm()
        {
            ResourceManager rm = new ResourceManager("CameraUI.MidaVik",
                                                        System.Reflection.Assembly.GetExecutingAssembly());
            if (TotalFileSize > MAX_ATTACH_SIZE)
            {
                ChromaCamMessageBox.Show(rm.GetString("exceed_upload_size"), "",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }

            if (!IsValidEmail(txtYourEmail.Text))
            {
                ChromaCamMessageBox.Show(rm.GetString("invalid_email"), "",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }

            return true;
        }

        private bool IsValidEmail(string email)
        {
            try
            {
                MailAddress address = new MailAddress(email);
                return address.Address == email;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Linear scan by exact full path string.
        /// </summary>
        private bool IsNewItem(string fullPath)
        {
            foreach (var item in UploadFilesCollection)
            {
                if (item.fullPath == fullPath)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Writes a dxdiag text report into the staging folder and blocks until dxdiag exits; any
        /// failure, including a non-zero exit code, is swallowed.
        /// </summary>
        private void GetDxDiagInfo()
        {
            ProcessStartInfo start = new ProcessStartInfo();

            // A 32-bit process on 64-bit Windows is redirected away from the 64-bit system folder,
            // so sysnative is used to reach the 64-bit dxdiag.
            if (IntPtr.Size == 4 && Environment.Is64BitOperatingSystem)
                start.FileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows),
                                                "sysnative\\dxdiag.exe");
            else
                start.FileName = Path.Combine(Environment.SystemDirectory, "dxdiag.exe");

            try
            {
                start.Arguments = "/t \"" + _informationFolder + "dxdiag_info.txt\"";
                using (Process proc = Process.Start(start))
                {
                    proc.WaitForExit();

                    if (proc.ExitCode != 0)
                        throw new Exception("DXDIAG failed with exit code " + proc.ExitCode);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Returns an empty string for a null or empty path, a missing folder or no match, which
        /// callers turn into File.Exists being false.
        /// </summary>
        private string GetNewestFile(string path, string pattern)
        {
            if (string.IsNullOrEmpty(path)) return string.Empty;
            var directory = new DirectoryInfo(path);
            if (!directory.Exists) return string.Empty;

            //获取最新文件名称
            var lastFile = directory?.GetFiles(pattern)?.OrderByDescending(o => o.LastWriteTime)?.FirstOrDefault();
            // Picks the match with the latest LastWriteTime and rebuilds its path from the given
            // folder.
            if (lastFile == null) return string.Empty;
            else return Path.Combine(path, lastFile.Name);
        }

        /// <summary>
        /// Reads a string value under HKLM, returning empty on any error or missing key and null
        /// when the value is not a string.
        /// </summary>
        private string ReadRegistry(string RegistryPath, string RegistryKey)
        {
            try
            {
                RegistryKey registryKey;
                // The view is chosen by OS bitness, so a 32-bit process on 64-bit Windows still
                // reads the 64-bit registry.
                if (Environment.Is64BitOperatingSystem)
                    registryKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine,
                        RegistryView.Registry64);
                else
                    registryKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine,
                        RegistryView.Registry32);

                if (registryKey != null)
                {
                    RegistryKey subKey = registryKey.OpenSubKey(RegistryPath);

                    if (subKey != null)
                    {
                        object _path = subKey.GetValue(RegistryKey);
                        if (_path != null)
                        {
                            return _path as string;
                        }
                    }
                }
                return string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Each edit that yields a valid email starts a new case lookup; the try covers only the
        /// synchronous part, since worker errors go to the completion arguments.
        /// </summary>
        private void txtYourEmail_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                string email = txtYourEmail.Text;
                if (IsValidEmail(email))
                {
                    object ListCaseSupport = new object();
                    // The combo box shows the formatted subject while the selected item's case_no
                    // is sent.
                    cboSupportCase.ItemsSource = SupportCaseCollection;
                    cboSupportCase.DisplayMemberPath = "subject";

                    BackgroundWorker bgw = new BackgroundWorker();
                    bgw.DoWork += ((obj, ew) =>
                    {
                        (Application.Current as App).GetListCaseSupport(email, ref ListCaseSupport);
                        if (ListCaseSupport != null)
                        {
                            // The lookup result's string form is parsed as a JSON array of
                            // SupportCase.
                            ressultSupportCase = JsonConvert.DeserializeObject<ObservableCollection<SupportCase>>(ListCaseSupport.ToString());
                            
                        }
                    });
                    bgw.RunWorkerCompleted += ((obj, ew) =>
                    {
                        if (ressultSupportCase != null)
                        {
                            // More than one entry means a previous list, which is cleared; a lone
                            // placeholder is kept and new cases are appended after it.
                            if (SupportCaseCollection.Count > 1)
                            {
                                SupportCaseCollection.Clear();
                            }

                            // The first entry is a placeholder with an empty case_no, meaning a
                            // new case.
                            if (SupportCaseCollection.Count == 0)
                            {
                                SupportCaseCollection.Add(new SupportCase()
                                {
                                    case_no = "",
                                    subject = (Application.Current as App).getControlPanel().GetResourceString("new_case")
                                });
                            }


                            // Subjects are rebuilt for display, e.g. case 123 "No video" becomes
                            // "#123 - No video".
                            foreach (var item in ressultSupportCase)
                            {
                                SupportCaseCollection.Add(
                                    new SupportCase()
                                    {
                                        case_no = item.case_no,
                                        subject = "#" + item.case_no + " - " + item.subject
                                    });
                            }
                            // Index 0 is always the placeholder, so the default is a new case.
                            cboSupportCase.SelectedIndex = 0;
                        }

                        // The shared list is emptied so a later lookup does not show old cases.
                        ressultSupportCase?.Clear();
                    });
                    bgw.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// Only hides the window; the send continues, and its completion resets
        /// IsHideSendingReport, which raises the change event again.
        /// </summary>
        private void HideSendingEmailButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            IsHideSendingReport = true;
            this.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Only requests cancellation; the worker honours it at its single check after the
        /// attachments are prepared.
        /// </summary>
        private void CancelSendingEmailButton_Click(object sender, RoutedEventArgs e)
        {
            SendingReport = false;
            bgwSendingEmail.CancelAsync();
        }
    }

    /// <summary>
    /// Case record filled by Newtonsoft.Json from the lookup response; its property names are
    /// matched against the JSON keys.
    /// </summary>
    public class SupportCase
    {
        public string case_no { get; set; }
        public string subject { get; set; }
    }
}
