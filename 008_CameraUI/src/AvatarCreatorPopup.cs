/*
 * Hosts the avatar-creator web page in an embedded WebView2 dialog and injects script that relays
 * the exported avatar's model URL back to the app. It then downloads a PNG thumbnail and a GLB
 * model into a fresh temp folder and closes with a DialogResult. The constructor defers web setup
 * to the dispatcher, and DocumentCompleted injects the script. The resulting web message starts
 * the thumbnail download, and the thumbnail's success starts the model download. The model's
 * success ends in CheckDownloadCompleted(false). Download errors, and network changes while
 * IsDownloading is set, end in CheckDownloadCompleted(true); after a true result, callers read the
 * model path from Uri.
 */
using Downloader;
using Microsoft.Web.WebView2.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Resources;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;

namespace CameraUI;

/// <summary>
///     Interaction logic for AvatarCreatorPopup.xaml
/// </summary>
public partial class AvatarCreatorPopup : Window, INotifyPropertyChanged
{
    /// <summary>
    /// Codes accepted in the page path, compared by exact, case-sensitive match in
    /// GetLanguageParam; any other value falls back to "en".
    /// </summary>
    private static readonly string[] SupportedLanguages =
    {
        "en", "en-IE", "de", "fr", "es", "es-MX", "pt", "pt-BR", "it", "tr", "jp", "kr", "ch"
    };

    private App app;
    /// <summary>
    /// Backing field for IsDownloading; it is changed only through the property, so PropertyChanged
    /// fires.
    /// </summary>
    private bool mIsDownloading;

    public AvatarCreatorPopup()
    {
        InitializeComponent();

        // Set the owner of the popup to the main window, otherwise the popup would pop up in the background when the user is redirected back to avatar creator.
        Owner = Application.Current.MainWindow;

        app = (App)Application.Current;

        // The close button stays hidden until the page finishes loading or a network event
        // arrives, both of which reveal it.
        btnClose.IsEnabled = false;
        btnClose.Visibility = Visibility.Hidden;

        // BeginInvoke queues this work on the dispatcher, so it runs after the constructor has
        // returned.
        Dispatcher.BeginInvoke(new Action(() =>
        {
            var lang = GetLanguageParam(app.GetCurrentLanguage());
            AvatarCreatorWebApp.Source = "https://chromacam.readyplayer.me/" + lang + "/avatar?frameApi&clearCache";
            AvatarCreatorWebApp.TargetElement = AvatarCreatorBrowser;
            AvatarCreatorWebApp.WebMessageReceived += AvatarCreatorWebApp_OnWebMessageReceivedAsync;
            AvatarCreatorWebApp.PermissionRequested += AvatarCreatorWebApp_OnPermissionRequested;
            AvatarCreatorWebApp.DocumentCompleted += AvatarCreatorWebApp_OnDocumentCompletedAsync;

            // Removing before adding keeps at most one subscription per handler for this window.
            // NetworkChange events are static, so these handlers keep the window referenced until
            // CheckDownloadCompleted removes them.
            NetworkChange.NetworkAvailabilityChanged -= NetworkChange_NetworkAvailabilityChanged;
            NetworkChange.NetworkAvailabilityChanged += NetworkChange_NetworkAvailabilityChanged;

            NetworkChange.NetworkAddressChanged -= NetworkChange_NetworkAddressChanged;
            NetworkChange.NetworkAddressChanged += NetworkChange_NetworkAddressChanged;
        }));
    }

    /// <summary>
    /// NetworkChange raises this on a background thread, hence Dispatcher.Invoke for the button.
    /// Any address change during a download is treated as a failure.
    /// </summary>
    private void NetworkChange_NetworkAddressChanged(object sender, EventArgs e)
    {
        app.mLogger?.Log(psy.Severity.Info, "NetworkAddressChanged");
        Dispatcher.Invoke(() =>
        {
            btnClose.IsEnabled = true;
            btnClose.Visibility = Visibility.Visible;
        });
        if (IsDownloading) CheckDownloadCompleted(true);
    }

    /// <summary>
    /// Both directions reveal the close button, but only a disconnect aborts a running download; a
    /// reconnect is just logged.
    /// </summary>
    private void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
    {
        Dispatcher.Invoke(() =>
        {
            btnClose.IsEnabled = true;
            btnClose.Visibility = Visibility.Visible;
        });
        if (!e.IsAvailable)
        {
            app.mLogger?.Log(psy.Severity.Info, "NetworkAvailabilityChanged: Disconnected");
            if (IsDownloading) CheckDownloadCompleted(true);
        }
        else
        {
            app.mLogger?.Log(psy.Severity.Info, "NetworkAvailabilityChanged");
        }
    }

    /// <summary>
    /// Takes the part after the first dash, lowercased: "de-DE" gives "de", "zh-CN" gives "cn",
    /// which is mapped to "ch", "fr-CA" gives "ca", which is unsupported and yields "en", and "en"
    /// with no dash gives an empty string, which also yields "en".
    /// </summary>
    private string GetLanguageParam(string lang)
    {
        var arr = lang.ToLower().Split('-');

        var latest = arr.Length > 1 ? (arr[1] == "cn" ? "ch" : arr[1]) : "";

        if (!Array.Exists(SupportedLanguages, x => x == latest)) return "en";
        return latest;
    }

    public string Uri { get; set; }

    /// <summary>
    /// PropertyChanged is raised only when the value actually changes.
    /// </summary>
    public bool IsDownloading
    {
        get => mIsDownloading;
        set
        {
            if (value == mIsDownloading) return;

            mIsDownloading = value;
            OnPropertyChanged("IsDownloading");
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged(string name)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        // Places the popup 10 pixels below and 270 pixels right of the main window's top-left
        // corner.
        Top = Application.Current.MainWindow.Top + 10;
        Left = Application.Current.MainWindow.Left + 270;
    }

    /// <summary>
    /// Runs on every close path, including after CheckDownloadCompleted and BtnClose_Click. It
    /// blanks the page and clears cookies before disposing the control.
    /// </summary>
    private void Window_Closing(object sender, CancelEventArgs e)
    {
        AvatarCreatorWebApp.Source = "";
        AvatarCreatorWebApp.clearCookies();
        AvatarCreatorWebApp.Dispose();
    }

    private void Window_MouseDown(object sender, MouseButtonEventArgs e)
    {
        if (e.ChangedButton == MouseButton.Left) DragMove();
    }

    /// <summary>
    /// Handles the JSON message posted by the injected script, shaped like {"url": "..."}. Any
    /// failure up to starting the thumbnail download is caught below, closing the dialog with false
    /// and showing an error box.
    /// </summary>
    private void AvatarCreatorWebApp_OnWebMessageReceivedAsync(object sender, EventArgs e)
    {
        try
        {
            // Brings the main window forward when the export message arrives.
            Owner.Activate();

            var webMessageAsString =
                ((CoreWebView2WebMessageReceivedEventArgs)e).TryGetWebMessageAsString();
            // Deserialized as string pairs; a message without "url" throws KeyNotFoundException at
            // the next use and lands in the catch.
            var jsonData =
                Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(webMessageAsString);

            // A random folder per export keeps repeated exports from overwriting each other.
            var avatarModelTempDownloadDir =
                Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(avatarModelTempDownloadDir);

            var uriBuilderModel = new UriBuilder(jsonData["url"]);

            // Keeps any existing query parameters and overrides these, so ".../abc.glb" becomes
            // ".../abc.glb?quality=high&meshLod=0&..." in HttpUtility's encoding.
            var modelQuery = HttpUtility.ParseQueryString(uriBuilderModel.Query);
            modelQuery["quality"] = "high";
            modelQuery["meshLod"] = "0";
            modelQuery["textureAtlas"] = "none";
            modelQuery["morphTargets"] = "ARKit,Oculus Visemes";
            modelQuery["pose"] = "A";
            modelQuery["useDracoMeshCompression"] = "false";
            modelQuery["useHands"] = "true";
            uriBuilderModel.Query = modelQuery.ToString();

            var uriModel = uriBuilderModel.Uri;
            // The local file name comes from the URL path after CreatorAvatar.NormalizeFileName,
            // so query parameters do not enter it.
            var avatarModelTempDownloadPath =
                Path.Combine(avatarModelTempDownloadDir,
                    CreatorAvatar.NormalizeFileName(Path.GetFileName(uriModel.LocalPath)));

            // The thumbnail URL replaces every ".glb" in the original URL with ".png", without the
            // quality parameters. Its local path is the model path with a .png extension, so both
            // files share a name and folder.
            var uriBuilderThumb = new UriBuilder(jsonData["url"].Replace(".glb", ".png"));
            var uriThumb = uriBuilderThumb.Uri;
            var avatarThumbnailTempDownloadPath = Path.ChangeExtension(avatarModelTempDownloadPath, ".png");

            // The system proxy is used with the current user's default credentials.
            var systemProxy = WebRequest.GetSystemWebProxy();
            systemProxy.Credentials = CredentialCache.DefaultCredentials;

            // One configuration serves both services: two parallel chunks, one retry on failure,
            // and removal of the partial package when a download fails.
            var downloadConfiguration = new DownloadConfiguration
            {
                ParallelCount = 2,
                ParallelDownload = true,
                MaxTryAgainOnFailover = 1,
                ClearPackageOnCompletionWithFailure = true,
                RequestConfiguration =
                {
                    Accept = "*/*",
                    Headers = new WebHeaderCollection(),
                    KeepAlive = true,
                    ProtocolVersion = HttpVersion.Version11,
                    UseDefaultCredentials = true,
                    Proxy = systemProxy
                }
            };


            var clientModel = new DownloadService(downloadConfiguration);
            // On error this takes the failure path. On success it logs the size and takes the
            // success path. On cancellation it only disposes. The size is bytes / 1024 / 1024, so
            // 3,145,728 bytes logs "3 Mb".
            clientModel.DownloadFileCompleted += (s, evt) =>
            {
                if (evt.Error != null)
                {
                    CheckDownloadCompleted(true);
                    if (clientModel != null)
                    {
                        clientModel.Dispose();
                        clientModel = null;
                    }

                    return;
                }

                if (!evt.Cancelled)
                {
                    app.mLogger?.Log(psy.Severity.Info,
                        "Downloading Avatar Model Completed." +
                        "\nPath: " + avatarModelTempDownloadPath + "." +
                        $"\nSize: {new FileInfo(avatarModelTempDownloadPath).Length * 1.0 / 1024 / 1024:0.##} Mb.");

                    CheckDownloadCompleted(false);
                }

                if (clientModel != null)
                {
                    clientModel.Dispose();
                    clientModel = null;
                }
            };

            var clientThumb = new DownloadService(downloadConfiguration);
            // The thumbnail is fetched first and the model only after it succeeds, so the two
            // downloads run one after the other, never at once. A thumbnail error takes the
            // failure path without fetching the model.
            clientThumb.DownloadFileCompleted += (s, evt) =>
            {
                if (evt.Error != null)
                {
                    CheckDownloadCompleted(true);
                    if (clientModel != null)
                    {
                        clientModel.Dispose();
                        clientModel = null;
                    }

                    return;
                }

                if (!evt.Cancelled)
                {
                    app.mLogger?.Log(psy.Severity.Info,
                        "Downloading Avatar Model Completed." +
                        "\nPath: " + avatarThumbnailTempDownloadPath + "." +
                        $"\nSize: {new FileInfo(avatarThumbnailTempDownloadPath).Length * 1.0 / 1024 / 1024:0.##} Mb.");

                    // Not awaited; the result arrives through the clientModel completion handler
                    // above.
                    clientModel.DownloadFileTaskAsync(uriModel.ToString(), avatarModelTempDownloadPath);
                }

                if (clientThumb != null)
                {
                    clientThumb.Dispose();
                    clientThumb = null;
                }
            };
            // Not awaited, so this method returns while the thumbnail is still downloading.
            clientThumb.DownloadFileTaskAsync(uriThumb.ToString(), avatarThumbnailTempDownloadPath);

            // Marks the download as running, so network events now abort it, and records the model
            // path for the caller.
            IsDownloading = true;
            Uri = avatarModelTempDownloadPath;
            app.mLogger?.Log(psy.Severity.Debug, "OnWebMessageReceived msg: " + webMessageAsString + "\n" + Uri);
        }
        catch (Exception error)
        {
            // Setting DialogResult on a window shown with ShowDialog also closes it.
            DialogResult = false;
            app.mLogger?.Log(psy.Severity.Error, "OnWebMessageReceived error: " + error.Message);
            ChromaCamMessageBox.ShowUnique(
                new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly())
                    .GetString("avatar_creator_error_msg"),
                "",
                MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    /// <summary>
    /// Every download outcome ends here, run on the UI thread through Dispatcher.Invoke. Success
    /// sets DialogResult true; an error sets it false and shows the network message. Either way it
    /// clears IsDownloading, disposes the web control, drops the static network handlers and closes
    /// the window.
    /// </summary>
    private void CheckDownloadCompleted(bool haveErrors)
    {
        Dispatcher.Invoke(() =>
        {
            if (!haveErrors)
            {
                DialogResult = true;
            }
            else
            {
                DialogResult = false;
                ChromaCamMessageBox.ShowUnique(
                    new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly())
                        .GetString("network_disruption_msg"),
                    "",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }

            IsDownloading = false;
            AvatarCreatorWebApp.Dispose();

            NetworkChange.NetworkAddressChanged -= NetworkChange_NetworkAddressChanged;
            NetworkChange.NetworkAvailabilityChanged -= NetworkChange_NetworkAvailabilityChanged;

            Close();
        });
    }

    /// <summary>
    /// Grants only camera access, so the page's take-photo feature works; other permission kinds
    /// keep their default state. Cast failures are swallowed.
    /// </summary>
    private void AvatarCreatorWebApp_OnPermissionRequested(object sender, EventArgs e)
    {
        try
        {
            var args = (CoreWebView2PermissionRequestedEventArgs)e;
            if (args.PermissionKind == CoreWebView2PermissionKind.Camera)
                args.State = CoreWebView2PermissionState.Allow;
        }
        catch
        {
        }
    }

    /// <summary>
    /// Because this is async void, exceptions cannot reach the caller, so they are caught and
    /// logged here. The cast throws for a sender of the wrong type, and the null check covers a
    /// null sender.
    /// </summary>
    private async void AvatarCreatorWebApp_OnDocumentCompletedAsync(object sender, EventArgs e)
    {
        try
        {
            var webView = (Microsoft.Web.WebView2.Wpf.WebView2)sender;
            if (webView == null) return;

            btnClose.IsEnabled = true;
            btnClose.Visibility = Visibility.Visible;

            // The script loads jQuery and then jquery-confirm for $.alert. It subscribes to the
            // page's v1 events. Every second it looks for the take-photo button, which the
            // check_camera_busy attribute marks so the click listener is attached only once. That
            // click briefly opens and stops the camera, alerting if it is busy. The script also
            // polls every second until it can click the signup cancel button. On
            // 'v1.avatar.exported' it posts {url} through chrome.webview.postMessage, which raises
            // the web-message handler above.
            var js = @"
                    var jquery_script = document.createElement('script');
                    jquery_script.src = 'https://ajax.googleapis.com/ajax/libs/jquery/3.6.4/jquery.min.js';
                    
                    jquery_script.onload = jquery_script.onreadystatechange = function() {
                        var jquery_confirm_script = document.createElement('script');
                        jquery_confirm_script.src = 'https://cdnjs.cloudflare.com/ajax/libs/jquery-confirm/3.3.2/jquery-confirm.min.js';
                        document.body.appendChild(jquery_confirm_script);

                        var jquery_confirm_css = document.createElement('link');
                        jquery_confirm_css.rel = 'stylesheet';
                        jquery_confirm_css.href = 'https://cdnjs.cloudflare.com/ajax/libs/jquery-confirm/3.3.2/jquery-confirm.min.css';
                        document.body.appendChild(jquery_confirm_css);
                        console.log('add jquery confirm');
                    };
                    document.body.appendChild(jquery_script);

                    window.addEventListener('message', subscribe);
                    document.addEventListener('message', subscribe);
                    
                    window.postMessage(
                        JSON.stringify({
                            target: 'readyplayerme',
                            type: 'subscribe',
                            eventName: 'v1.**'
                        }),
                        '*'
                    );

                    function check_camera_busy() {
                        var take_photo_button = document.getElementById('take-photo-btn');
                        if (take_photo_button) {
                            if (take_photo_button.getAttribute('check_camera_busy') !== 'true') {
                                take_photo_button.setAttribute('check_camera_busy', 'true');
                                take_photo_button.addEventListener('click', function() {
                                    const constraints = {
                                        video: true,
                                    };

                                    navigator.mediaDevices
                                          .getUserMedia(constraints)
                                          .then((mediaStream) => {
                                              mediaStream.getTracks().forEach(track => track.stop());
                                          })
                                          .catch((err) => {
                                              $.alert({
                                                  title: 'Alert!',
                                                  content: 'Camera is used by another process.\n'+
                                                    'Please close it before using capture photo feature.',
                                              });
                                          });
                                });
                                console.log('Set attribute check_camera_busy');
                            }
                        }
                        setTimeout(() => check_camera_busy(), 1000);
                    }
                    check_camera_busy();
                    
                    const skip_email_login = () => {
                        // Modal-module_closeIcon__EauNv MuiBox-root css-0
                        // SignupModal-module_cancelButton__X1sLr
                        const buttons = document.getElementsByClassName('SignupModal-module_cancelButton__X1sLr');
                        if (buttons && buttons.length > 0) {
                            buttons[0].click();
                        } else {
                            setTimeout(() => skip_email_login(), 1000);
                        }
                    };
                    skip_email_login();

                    function subscribe(event) {
                        const json = parse(event);
                        console.log(`${JSON.stringify(json)}`);
                        
                        if (json?.source !== 'readyplayerme') {
                            return;
                        }

                        // Get avatar GLB URL
                        if (json.eventName === 'v1.avatar.exported') {
                            var res = new Object();
                            res.url = json.data.url;
                            window.chrome.webview.postMessage(JSON.stringify(res));
                        }
                    }

                    function parse(event) {
                        try {
                            return JSON.parse(event.data);
                        } catch (error) {
                            return null;
                        }
                    }";
            // This runs on each DocumentCompleted, so every navigation injects the script again.
            await webView.ExecuteScriptAsync(js);
        }
        catch (Exception error)
        {
            app.mLogger?.Log(psy.Severity.Error, "OnDocumentCompleted error: " + error.Message);
        }
    }

    /// <summary>
    /// This is the cancel path: the dialog returns false and Uri keeps whatever value it had.
    /// Window_Closing then disposes the web control.
    /// </summary>
    private void BtnClose_Click(object sender, RoutedEventArgs e)
    {
        AvatarCreatorWebApp.Source = "";
        AvatarCreatorWebApp.clearCookies();
        DialogResult = false;
        Close();
    }
}
