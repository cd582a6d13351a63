/*
 * Drives the control panel's slide navigation, camera selection and the import of theme,
 * splash-screen, presentation and avatar images. Imports funnel into SetImageFromDisk, which asks
 * DisplayImagePreview on the UI thread for a status and, on success, prepends the path to the
 * saved settings lists. SetImageFromDiskEx first copies or shrinks the file into an app folder,
 * and the web, HTML and batch import paths each feed one of these two. GetImageStatus and
 * CompositeImage check a file by its leading bytes and build its thumbnail. The headerData buffer
 * is shared by the file readers, and remoteController is told about slide changes and new
 * backgrounds.
 */
using HtmlAgilityPack;
using Infralution.Localization.Wpf;
using NetworkHandler.RemoteHandler;
using NetworkHandler.SettingHandler;
using ElroRia;
using psy;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Net;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;


namespace CameraUI
{
    #region UI UX
    /// <summary>
    /// Interaction logic for ControlPanel.xaml
    /// </summary>
    public partial class ControlPanel : Window, INotifyPropertyChanged
    {
        /// <summary> Refresh the slide counter, navigation buttons and slide preview.
        /// </summary>
        private void UpdateSlidePreview()
        {
            // IndexOf gives -1 when CurrSlide is not in the collection, which shows position 0 and
            // disables the back arrow.
            int currIndex = PresentationCollection.IndexOf(CurrSlide);
            ResourceManager resource_manager = new ResourceManager("CameraUI.MidaVik", System.Reflection.Assembly.GetExecutingAssembly());
            // Invoke is synchronous, so the label and arrow images are updated on the UI thread
            // before the preview image below is loaded.
            this.Dispatcher.Invoke(
                (Action)( () =>
                    {
                        // The localized slide_position format receives a 1-based position and the
                        // total; for the first of three slides it gets 1 and 3, the back arrow is
                        // disabled and the forward arrow enabled.
                        tblSlideCount.Text = String.Format(resource_manager.GetString("slide_position"), currIndex + 1, PresentationCollection.Count());
                        if (currIndex <= 0)
                        {
                            btnSlidePrevImage.Source = new BitmapImage(new Uri("pack://application:,,,/Milerel ChromaCam;component/Assets/Main/back_btn_disabled.png"));
                        }
                        else                        
                        {
                            btnSlidePrevImage.Source = new BitmapImage(new Uri("pack://application:,,,/Milerel ChromaCam;component/Assets/Main/back_btn.png"));
                        }

                        // The forward arrow is disabled on the last slide, and also for an empty
                        // collection, since -1 + 1 >= 0.
                        if (currIndex + 1 >= PresentationCollection.Count())
                        {
                            btnSlideNextImage.Source = new BitmapImage(new Uri("pack://application:,,,/Milerel ChromaCam;component/Assets/Main/back_btn_disabled.png"));
                        }                        
                        else                        
                        {
                            btnSlideNextImage.Source = new BitmapImage(new Uri("pack://application:,,,/Milerel ChromaCam;component/Assets/Main/back_btn.png"));
                        }
                    }));

            try
            {
                BitmapImage imgSource = new BitmapImage();
                imgSource.BeginInit();
                imgSource.UriSource = new Uri(CurrSlide.URL);
                // OnLoad decodes the whole file at EndInit, so the slide file is not kept open
                // afterwards.
                imgSource.CacheOption = BitmapCacheOption.OnLoad;
                imgSource.EndInit();
                imgSlidePreview.Source = imgSource;
            }
            catch (Exception e)
            {
                // On a load failure the preview keeps its previous image, and that previous image
                // is what the remote receives below.
                mLogger.Log(Severity.ERROR, "UpdateSlidePreview Exception: " + e.Message);
            }
            //update remote
            List<Object> message_content = new List<Object>()
            {PresentationCollection.Count(), currIndex, ConvertBitmapToBytes(imgSlidePreview.Source as BitmapSource) };
            // The remote gets the count, the zero-based index and the preview's bytes, in that
            // order, as one list.
            remoteController.SendUpdateSettingMessage(SettingType.SLIDE_COUNT_AND_CURRENT_BYTE_IMAGE_SET, message_content);
        }

        /// <summary>
        /// Switch the preview to target slide.
        /// </summary>
        /// <param name="index">Index of the target slide</param>
        private void SwitchToSlide(int index)
        {
            // Out-of-range indices are ignored, so Left on the first slide or Right on the last
            // does nothing.
            if (index < 0 || index >= PresentationCollection.Count)
            {
                return;
            }
            ThemeButton switch_slide = PresentationCollection.ElementAt(index);
            // The remote message and the scrolling after this call run whether or not the client
            // accepted the background.
            ErrorHandledClientCall(
                     delegate ()
                     {
                         // The slide's URL goes to the client as UTF-8 bytes; if the client
                         // rejects it, ERROR_READ is shown and the selection, saved index and
                         // preview stay unchanged.
                         if (!client.SetBackgroundImage(Encoding.UTF8.GetBytes(switch_slide.URL)))
                         {
                             ShowDisplayMessage(ImageStatus.ERROR_READ, "");
                             return;
                         }
                         this.Dispatcher.Invoke(
                             (Action)(() =>
                             {
                                 // The old slide is deselected before CurrSlide is reassigned,
                                 // since CurrSlide still refers to it until two lines later.
                                 CurrSlide.Selected = false;
                                 switch_slide.Selected = true;
                                 CurrSlide = switch_slide;
                             }));
                         // The index is written to the application settings and saved at once,
                         // before the preview refresh.
                         Properties.Settings.Default.CurrentSlideIndex = index;
                         Properties.Settings.Default.Save();
                         UpdateSlidePreview();
                     });
            remoteController.SendUpdateSettingMessage(SettingType.SELECT_NEW_SLIDE, index);
            FrameworkElement switch_slideContainer;
            // ContainerFromItem returns null when no container has been generated for the item, as
            // in a virtualized list scrolled elsewhere; then no scrolling happens.
            if ((switch_slideContainer = PresentationCollectionView.ItemContainerGenerator.ContainerFromItem(switch_slide) as FrameworkElement) != null)
            {
                switch_slideContainer.BringIntoView();
            }
        }

        /// <summary>
        /// User pressed arrow or Enter keys...
        /// </summary>
        private void Presentation_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Moves are relative to CurrSlide's index; if CurrSlide is not in the collection, Left
            // asks for -2 and is ignored while Right asks for 0 and jumps to the first slide.
            // Other keys are ignored.
            switch (e.Key)
            {
                case Key.Left:
                    SwitchToSlide(PresentationCollection.IndexOf(CurrSlide) - 1);
                    break;

                case Key.Return:
                    ShowSlidePreview(true);
                    break;

                case Key.Right:
                    SwitchToSlide(PresentationCollection.IndexOf(CurrSlide) + 1);
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Maps the chosen camera onto the camera client and remembers it in the camera info file.
        /// With a null event argument the remote refresh is skipped. With nothing selected but
        /// items present, it selects the first item and returns; setting SelectedIndex raises this
        /// handler again, which does the work. The requested name is retried until the client
        /// reports it back, and if the client settles on another listed camera, that item is
        /// selected instead, which again re-enters this handler.
        /// </summary>
        private void cboCameras_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e != null)
            {
                if (remoteController != null)
                {
                    remoteController.SendUpdateSettingMessage(SettingType.REFRESH_REMOTE_CAM_NAME, null);
                }
            }

            string camera_name = null;

            (Application.Current as App).PostMetric("ChromaCam Camera Selection");

            int index = (sender as ComboBox).SelectedIndex;
            if (index != -1)
            {
                camera_name = cboCameras.Items.GetItemAt(index).ToString();
            }
            else if (!cboCameras.Items.IsEmpty)
            {
                camera_name = cboCameras.Items.GetItemAt(0).ToString();
                this.Dispatcher.Invoke(
                    (Action)(() =>
                        {
                            cboCameras.SelectedIndex = 0;
                        }));
                return;
            }
            string targetfile = GetCameraInfoFilePath();

            // This check comes before any client call, so in that case the client and the file are
            // left untouched.
            if (IsDummyCamera(targetfile))
            {
                return;
            }


            // Looked up in the current UI culture; a camera name equal to this text counts as no
            // camera.
            var noCamValue = new ResourceManager("CameraUI.MidaVik", System.Reflection.Assembly.GetExecutingAssembly())
                .GetString("No_camera_found", CultureManager.UICulture);

            if (string.IsNullOrEmpty(camera_name) || camera_name == noCamValue)
            {
                // At most five attempts, each after a 50 ms pause (about 250 ms in all), asking
                // the client which camera it has; the loop ends early once a real name arrives.
                int tries = 5;
                do
                {
                    Thread.Sleep(50);
                    ErrorHandledClientCall(
                        delegate ()
                        {
                            camera_name = client.GetCamera();
                        });
                } while (--tries > 0 && (string.IsNullOrEmpty(camera_name) || camera_name == noCamValue));
            }

            // Still no usable name after the retries: the handler stops without setting a camera
            // or writing the file.
            if (string.IsNullOrEmpty(camera_name) || camera_name == noCamValue)
            {
                return;
            }

            // SetAutoGE runs on the UI thread through the dispatcher and takes the saved
            // backlight-correction setting.
            this.Dispatcher.Invoke(
                (Action)( () =>
                    {
                        ErrorHandledClientCall(
                            delegate ()
                            {
                                client.SetAutoGE(Properties.Settings.Default.IsBacklightCorrection);
                            });
                    }));

            string ueCameraName = "";
            // Up to 20 rounds of set, wait TIME_WAIT_ENUMERATE, read back; the loop stops as soon
            // as the client reports the requested name.
            int setCameraTries = 20;
            do
            {
                /* Always map the default camera to virtual camera */
                ErrorHandledClientCall(
                delegate ()
                {
                    client.SetCamera(camera_name);
                });
                Thread.Sleep(TIME_WAIT_ENUMERATE);
                ErrorHandledClientCall(
                delegate ()
                {
                    ueCameraName = client.GetCamera();
                });

            } while (--setCameraTries > 0 && ueCameraName != camera_name);

            // When the client ends on a different camera that is in the list, that item is
            // selected and this call returns, leaving the file write to the re-entered handler;
            // otherwise the reported name replaces the requested one.
            if (ueCameraName != camera_name)
            {
                var i = cboCameras.Items.IndexOf(ueCameraName);
                if (i != -1)
                {
                    this.Dispatcher.Invoke(
                        (Action)(() =>
                        {
                            cboCameras.SelectedIndex = i;
                        }));
                    return;
                }
            }

            camera_name = ueCameraName;

            try
            {
                // An empty reported name is not written, so the file keeps its earlier content.
                if (!string.IsNullOrEmpty(camera_name))
                {
                    File.WriteAllText(targetfile, camera_name);
                }
            }
            catch (Exception ex)
            {
                // Write failures are only logged; the camera stays set on the client.
                mLogger.Log(Severity.ERROR, ex.Message);
            }


        }
        /// <summary>
        /// No flip is performed; clicking only shows the WARNING_FLIP message.
        /// </summary>
        private void ImageFlip_Click(object sender, MouseButtonEventArgs e)
        {
            ShowDisplayMessage(ImageStatus.WARNING_FLIP, "");
            return;
        }

        /// <summary>
        /// Search the background collection to see if an image is new
        /// </summary>
        /// <param name="path"></param>
        /// <param name="collection"></param>
        /// <returns></returns>
        private bool IsNewImage(string path, ObservableCollection<ThemeButton> collection)
        {
            // Comparison is ordinal string equality on URL, so a path that differs only in case or
            // form counts as new.
            foreach (ThemeButton theme in collection)
            {
                // Check reading the path of the current item with the new path in the directory
                if (theme.URL == path)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Decides by content rather than path: the imported file's hash from
        /// avatarEncryptionHelper is compared with each entry's stored ModelHash or, when none is
        /// stored, with a hash computed from the entry's model file. Entries marked REMOVED are
        /// skipped, so re-importing a removed avatar counts as new. Returns true when nothing
        /// matches, including for an empty collection.
        /// </summary>
        private bool IsNewAvatar(string path, ObservableCollection<ThemeButton> collection)
        {
            string importedAvatarHash = avatarEncryptionHelper.GetMD5Hash(path);

            foreach (ThemeButton theme in collection)
            {
                if (theme.CreatorStatus == CreatorAvatarStatus.REMOVED) 
                {
                    continue;
                }

                bool isSameAvatar = false;

                if (!String.IsNullOrEmpty(theme.ModelHash))
                {
                    isSameAvatar = theme.ModelHash == importedAvatarHash;
                } 
                else 
                {
                    // Creator avatar entries are hashed from the file beside URL with a glb
                    // extension, e.g. a.png gives a.glb; other entries are hashed from URL itself.
                    string modelPath = theme.IsCreatorAvatar ? Path.ChangeExtension(theme.URL, "glb") : theme.URL;
                    isSameAvatar = avatarEncryptionHelper.GetMD5Hash(modelPath) == importedAvatarHash;
                }

                if (isSameAvatar)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Draws the avatar image over a background image and returns a THEME_WIDTH by THEME_HEIGHT
        /// PNG thumbnail as a BitmapImage. The background is changed only in memory, not on disk.
        /// On any failure the error is logged and the returned BitmapImage is one that was never
        /// initialised, not null.
        /// </summary>
        private BitmapImage CompositeImage (string backgroundPath, string foregroundPath)
        {
            BitmapImage thumbnail = new BitmapImage();

            try
            {
                // Both files are opened for reading with shared read access, so other readers of
                // the same files are not blocked.
                using (FileStream backgroundStream = new FileStream(backgroundPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (FileStream foregroundStream = new FileStream(foregroundPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    var thumbnailBackground = System.Drawing.Image.FromStream(backgroundStream);
                    var foregournd = System.Drawing.Image.FromStream(foregroundStream);
                
                    var canvas = Graphics.FromImage(thumbnailBackground);
                    canvas.CompositingMode = CompositingMode.SourceOver;
                    canvas.CompositingQuality =
                        System.Drawing.Drawing2D.CompositingQuality.GammaCorrected;
                
                    // The pixel scan below reads through this Bitmap view of the foreground.
                    Bitmap foregroundImage = foregournd as Bitmap;

                    // remove transparent pixel rows at above foreground (avatar) image 
                    bool anyNonEmptyPixelFound = false;
                    int firstNonEmptyPixel = 0;
                    // Scans rows from the top for the first one holding any pixel with nonzero
                    // alpha; for a fully transparent image firstNonEmptyPixel stays 0.
                    for (int i = 0; i < foregournd.Height; i++)
                    {
                        for (int j = 0; j < foregournd.Width; j++)
                        {
                            System.Drawing.Color p = foregroundImage.GetPixel(j, i);
                            if (p.A != 0)
                            {
                                anyNonEmptyPixelFound = true;
                                firstNonEmptyPixel = i;
                                break;
                            }
                        }

                        if (anyNonEmptyPixelFound)
                        {
                            break;
                        }
                    }

                    // keep only the upper 3/4 of the foreground (avatar) image below its first visible row
                    // : the kept part is scaled to the background height
                    // : and centered on the background image
                    float wholeImageToRatio = 0.75f;
                    // Ten rows above the first visible row are kept as margin. For an 800 by 1000
                    // avatar whose first visible row is 110, ceilPixelHeight is 100 and the kept
                    // height is (1000 - 100) * 0.75 = 675.
                    int ceilPixelHeight = firstNonEmptyPixel - 10;
                    float validPixelHeight = (foregournd.Height - ceilPixelHeight) * wholeImageToRatio;

                    // The scale makes the kept band exactly as tall as the background: with a
                    // 720-high background, 720 / 675 is about 1.067, so the 800-wide band is drawn
                    // about 853 wide at y 0, centered horizontally, with x negative when it is
                    // wider than the background.
                    float edgeFactor = (float)thumbnailBackground.Height / validPixelHeight;
                    RectangleF sourceSize = new RectangleF(0, ceilPixelHeight, foregournd.Width, validPixelHeight);
                    RectangleF bgSize = new RectangleF((thumbnailBackground.Width - edgeFactor * foregournd.Width) / 2, (thumbnailBackground.Height - edgeFactor * validPixelHeight) / 2, edgeFactor * foregournd.Width,   edgeFactor * validPixelHeight);

                    canvas.DrawImage(foregournd, bgSize, sourceSize, GraphicsUnit.Pixel);

                    using (MemoryStream ms = new MemoryStream())
                    {
                        // The composited background is scaled to THEME_WIDTH by THEME_HEIGHT and
                        // encoded as PNG into memory.
                        thumbnailBackground.GetThumbnailImage(THEME_WIDTH, THEME_HEIGHT, null, new IntPtr()).Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                        ms.Position = 0;

                        thumbnail.BeginInit();
                        // OnLoad makes EndInit decode the stream at once, so the BitmapImage stays
                        // usable after the MemoryStream is disposed at the end of the using block.
                        thumbnail.CacheOption = BitmapCacheOption.OnLoad;
                        thumbnail.UriSource = null;
                        thumbnail.StreamSource = ms;
                        thumbnail.EndInit();
                    }
                }
            }
            catch (Exception ex)
            {
                mLogger.Log(Severity.ERROR, "Fail to CompositeImage: " + ex.ToString());
            }

            return thumbnail;
        }

        /// <summary>
        /// Determine the current status of the background image
        /// </summary>
        /// <param name="path">Path of the background image</param>
        /// <returns>ImageStatus</returns>
        private ImageStatus GetImageStatus(
            string path,
            ref BitmapImage newBg,
            ObservableCollection<ThemeButton> collection,
            bool isCreator = false, 
            bool isImported = false)
        {
            
            // Checks run in this order and the first failure decides: a missing file gives
            // ERROR_DNE, a path already in collection gives ERROR_OLD, unreadable data gives
            // ERROR_READ, and a header matching none of the signatures gives ERROR_TYPE.
            try
            {
                if (!File.Exists(path))
                {
                    return ImageStatus.ERROR_DNE;
                }

                if (!IsNewImage(path, collection))
                {
                    return ImageStatus.ERROR_OLD;
                }

                // Only JPEG, BMP and PNG are accepted, recognised by the leading bytes listed; the
                // file extension plays no part.
                List<byte[]> headerFormats = new List<byte[]>{
                    new byte[] { 0xFF, 0xD8 }, // JPEG identifier
				    new byte[] { 0x42, 0x4D }, // BITMAP identifier
				    new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A } // PNG identifier
				};

                try
                {
                    using (FileStream fStream = new FileStream(path, FileMode.Open, FileAccess.Read))
                    {
                        if (fStream.Length > 0)
                        {
                            // The first headerData.Length bytes go into the shared headerData
                            // field, which the signature loop below reads; GDI+ then opens the
                            // image with validation off. An empty file skips both reads.
                            fStream.Read(headerData, 0, headerData.Length);
                            System.Drawing.Image.FromStream(fStream, false, false).Dispose();
                            // verify can throw OutOfMemoryException
                        }
                    }
                }
                catch (IOException)
                {
                    // IOException and ArgumentException become ERROR_READ; other exceptions, such
                    // as the OutOfMemoryException GDI+ raises for data it cannot load, reach the
                    // outer catch and end as ERROR_TYPE.
                    return ImageStatus.ERROR_READ;
                }
                catch (ArgumentException)
                {
                    return ImageStatus.ERROR_READ;
                }

                // Each signature is compared with the same number of leading bytes, e.g. the
                // 8-byte PNG signature with the first 8 bytes of headerData; the first match
                // builds the thumbnail and returns.
                for (int i = 0; i < headerFormats.Count; ++i)
                {
                    if (headerFormats[i].SequenceEqual<byte>(headerData.Take(headerFormats[i].Length)))
                    {
                        try
                        {
                            /*
                             * WriteableBitmap is 4 times larger than equivalent BitmapImage. Do not use. Dispose the
                             * returned BitmapImage after use to release memory.
                             */
                            if (!isCreator)
                            {
                                using (FileStream fStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                                {
                                    // newBg must be a fresh BitmapImage from the caller, since
                                    // BeginInit on one already initialised throws
                                    // InvalidOperationException, which lands in the outer catch as
                                    // ERROR_TYPE.
                                    newBg.BeginInit();

                                    /*
                                     * Not sure why icc profile causes crashes when decodeheight is set.
                                     * This bypasses the check, fixing the crash.
                                     */
                                    newBg.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                                    newBg.CacheOption = BitmapCacheOption.OnLoad;
                                    // Decoding at THEME_HEIGHT keeps only a thumbnail-sized bitmap
                                    // in memory, and OnLoad finishes decoding before the stream
                                    // closes.
                                    newBg.DecodePixelHeight = THEME_HEIGHT;
                                    newBg.StreamSource = fStream;
                                    newBg.EndInit();
                                }
                            }
                            else
                            {
                                // Creator avatars are composited over a large background
                                // thumbnail, the imported or creator one according to isImported,
                                // and newBg is replaced by the result.
                                string thumbnailPath = isImported ? IMPORTED_AVATAR_BG_THUMBNAIL_LARGE : CREATOR_AVATAR_BG_THUMBNAIL_LARGE;
                                newBg = CompositeImage(GetAbsolutePath(thumbnailPath), path);
                            }
                        }
                        catch (System.IO.FileFormatException)
                        {
                            // Here the header matched but WPF could not decode the content.
                            return ImageStatus.ERROR_READ;
                        }
                        return ImageStatus.OK;
                    }
                }
            } 
            catch (Exception ex)
            {
                // An unexpected exception ends as ERROR_TYPE whether or not a logger is present to
                // record it.
                if (mLogger != null)
                {
                    mLogger.Log(Severity.ERROR, "GetImageStatus: " + ex.Message);
                }
            }

            // Also reached when no signature matched the header bytes.
            return ImageStatus.ERROR_TYPE;
        }
       
        /// <summary>
        /// Set the background image to the selected image
        /// </summary>
        /// <param name="path">Path of the background image</param>
        private bool SetImageFromDisk(string path, 
            SupportFeature FeatureToImport = SupportFeature.THEMES,
            UnsplashResult.UnsplashItem unsplashItem = null,
            int insertIndex = 5)
        {
            Debug.WriteLine("Set Image From Disk : " + path);
            
            // default error
            ImageStatus status = ImageStatus.ERROR_TYPE;
            // Invoke blocks until DisplayImagePreview returns, so status holds its result by the
            // next line; an exception thrown there propagates to this caller.
            this.Dispatcher.Invoke(
                (Action)( () =>
                {
                    status = DisplayImagePreview(path, true, insertIndex, null,
                        FeatureToImport, unsplashItem);
                }));
            if (status == ImageStatus.OK)
            {
                if (FeatureToImport == SupportFeature.THEMES)
                {
                    (Application.Current as App).PostMetric("ChromaCam bg add");
                    // New themes go to the front of CustomThemes; the saved CurrentThemeIndex
                    // moves up by one only when above 2, e.g. 4 becomes 5 while 2 stays 2.
                    Properties.Settings.Default.CustomThemes.Insert(0, path);

                    if (Properties.Settings.Default.CurrentThemeIndex > 2)
                    {
                        ++Properties.Settings.Default.CurrentThemeIndex;
                    }

                    Properties.Settings.Default.Save();
                }
                else if (FeatureToImport == SupportFeature.SPLASH_SCREEN)
                {
                    (Application.Current as App).PostMetric("ChromaCam splash screen add");
                    // Splash screens are likewise prepended; other features such as UNSPLASH or
                    // PRESENTATION save nothing here but still return true.
                    Properties.Settings.Default.CustomSplashScreen.Insert(0, path);
                    Properties.Settings.Default.Save();
                }
                return true;
            }
            // The failure status and path are reported to the user.
            ShowDisplayMessage(status, path);
            return false;
        }

        /// <summary>
        /// Set the background image to the selected image
        /// </summary>
        /// <param name="path">Path of the background image</param>
        private bool SetImageFromDiskEx(string path, 
            SupportFeature FeatureToImport = SupportFeature.THEMES, 
            UnsplashResult.UnsplashItem unsplashItem = null, int insertIndex = 5)
        {
            Debug.WriteLine("Set Image From Disk Ex : " + path);

            // The destination is the custom splash-screen folder for SPLASH_SCREEN and the custom
            // theme folder for anything else; with no folder set the method returns false without
            // a message.
            string _path = null;
            /* Move to appropriate 'Default' Folder */
            if (FeatureToImport == SupportFeature.SPLASH_SCREEN)
            {
                _path = _customSplashScreenPath;
            }
            else
            {
                _path = _customThemePath;
            }
            if (_path != null)
            {
                try
                {
                    string destPath = Path.Combine(_path, Path.GetFileName(path));
                    // A read-only file of the same name would make the overwriting copy fail, so
                    // that attribute is cleared first.
                    if (File.Exists(destPath))
                    {
                        FileAttributes fileAttributes = File.GetAttributes(destPath);
                        File.SetAttributes(destPath, fileAttributes & ~FileAttributes.ReadOnly);
                    }

                    // area is the pixel count, e.g. 4000 by 3000 gives 12,000,000, and is compared
                    // with MAX_DIMENSIONS_PRODUCT to choose between shrinking and a plain copy.
                    int area = 0;
                    using (FileStream fStream = new FileStream(path, FileMode.Open, FileAccess.Read))
                    {
                        if (fStream.Length > 0)
                        {
                            // As in GetImageStatus, the first bytes land in the shared headerData
                            // buffer before GDI+ reads the size.
                            fStream.Read(headerData, 0, headerData.Length);
                            System.Drawing.Image im = System.Drawing.Image.FromStream(fStream, false, false);
                            area = im.Width * im.Height;
                            im.Dispose();
                        }
                        else
                        {
                            // An empty source file is rejected with ERROR_READ before anything is
                            // copied.
                            ShowDisplayMessage(ImageStatus.ERROR_READ, "");
                            return false;
                        }
                    }

                    if (area > MAX_DIMENSIONS_PRODUCT)
                    {
                        if (!ShrinkAndCopy(path, destPath))
                        {
                            ShowDisplayMessage(ImageStatus.ERROR_RESIZING, "");
                            return false;
                        }
                    }
                    else
                    {
                        File.Copy(path, destPath, true);
                    }

                    // The copy, not the source, is registered, so saved settings point into the
                    // app folder; unsplashItem is not passed on.
                    return SetImageFromDisk(destPath, FeatureToImport, null,insertIndex);
                }

                catch (Exception e)
                {
                    // Any failure in copying, resizing or registering is logged and the original
                    // path is registered instead.
                    mLogger.Log(Severity.ERROR, "Failed to copy custome image to given path w/mess: " + e.Message);
                    return SetImageFromDisk(path, FeatureToImport, null, insertIndex);
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Downloads url to filePath with a client from CreateWebClient, logging and returning
        /// false on any exception.
        /// </summary>
        private bool GetImageFromWeb(string url, string filePath = "")
        {
            using (WebClient client = CreateWebClient())
            {
                try
                {
                    client.DownloadFile(url, filePath);
                }
                catch (Exception e)
                {
                    WriteLog(string.Format("Unable to download image with ex: {0}", e.Message), Severity.ERROR);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Downloads an image and imports it; the return value reflects only the download. The
        /// target is a temp file when fileName is empty or no Unsplash folder is set, the Unsplash
        /// folder itself for UNSPLASH, and its imported subfolder otherwise, always named .png;
        /// GetImageStatus judges the type by content.
        /// </summary>
        private bool SetImageFromWeb(string url, string fileName = "",
            UnsplashResult.UnsplashItem unsplashItem = null,
            SupportFeature featureToImport = SupportFeature.THEMES)
        {
            string destPath = "";
            if (fileName == "" || _unsplashThemePath == null)
            {
                destPath = System.IO.Path.GetTempFileName();
            }
            else if (featureToImport == SupportFeature.UNSPLASH)
            {
                // Plain concatenation, so _unsplashThemePath must end with a separator for the
                // file to land inside it.
                destPath = _unsplashThemePath + fileName + ".png";
            }
            else
            {
                destPath = _unsplashThemePath + "\\imported\\" + fileName + ".png";
            }

            bool response = GetImageFromWeb(url, destPath);
            if (response)
            {
                if (featureToImport == SupportFeature.UNSPLASH)
                {
                    // Unsplash images stay where they were downloaded and are registered with
                    // their unsplashItem.
                    SetImageFromDisk(destPath, SupportFeature.UNSPLASH, unsplashItem);
                    return response;
                }
                else
                {
                    // Other downloads are copied into the custom theme folder as themes; on
                    // success insertedThemeCollection is reset to the single entry at
                    // ThemesCollection index 5, the same value as the default insertIndex, and the
                    // remote is told a custom background was added.
                    if (SetImageFromDiskEx(destPath))
                    {
                        insertedThemeCollection.Clear();
                        insertedThemeCollection?.Insert(0, ThemesCollection[5]);
                        remoteController.SendUpdateSettingMessage(SettingType.INSERT_CUSTOM_BACKGROUND, (object)null);
                    }
                }
            }
            return response;
        }

        /// <summary>
        /// Takes an HTML fragment and imports the first image it references: the src of the first
        /// img element or, with no img, the href of the first link. SelectNodes returns null when
        /// nothing matches. The web import's result is not passed back; false is returned in every
        /// case.
        /// </summary>
        private bool GetImageHtml(string html)
        {
            HtmlAgilityPack.HtmlDocument htmlSnippet = new HtmlAgilityPack.HtmlDocument();
            htmlSnippet.OptionReadEncoding = false;
            htmlSnippet.LoadHtml(html);
            HtmlAgilityPack.HtmlNodeCollection imgNodes = htmlSnippet.DocumentNode.SelectNodes("//img");

            if (imgNodes != null)
            {
                HtmlAgilityPack.HtmlAttribute att = imgNodes[0].Attributes["src"];
                if (att != null)
                {
                    string url = att.Value;
                    SetImageFromWeb(url);
                }
            }
            else
            {
                HtmlAgilityPack.HtmlNodeCollection aNodes = htmlSnippet.DocumentNode.SelectNodes("//a");
                if (aNodes != null)
                {
                    HtmlAgilityPack.HtmlAttribute att = aNodes[0].Attributes["href"];
                    if (att != null)
                    {
                        string url = att.Value;
                        SetImageFromWeb(url);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Imports files or folders into the collection chosen by FeatureToImport, through
        /// SetImageFromDiskEx when cloneToLocalApp asks for a copy into the app folder and
        /// SetImageFromDisk otherwise. Each success records the item then at insertCollectIndex at
        /// the front of the matching inserted collection, which is cleared first; features other
        /// than themes and splash screens record nothing. Per-path exceptions are logged and the
        /// loop goes on.
        /// </summary>
        private void ImportImageFiles(string[] paths, int numImagesToLoad = -1,
            bool cloneToLocalApp = false, SupportFeature FeatureToImport = SupportFeature.THEMES,
            int insertIndex = 5)
        {
            // something wrong
            if (paths == null)
            {
                return;
            }

            // default
            List<ThemeButton> insertedCollection = null;
            ObservableCollection<ThemeButton> observableCollection = ThemesCollection;
            int insertCollectIndex = insertIndex;
            
            switch (FeatureToImport)
            {
                case SupportFeature.THEMES:
                    insertedCollection = insertedThemeCollection;
                    observableCollection = ThemesCollection;
                    break;
                case SupportFeature.SPLASH_SCREEN:
                    insertedCollection = insertedSplashScreenCollection;
                    observableCollection = SplashScreenCollection;                    
                    insertCollectIndex = 2;
                    break;
                default:
                    break;
            }

            insertedCollection?.Clear();

            const bool desc = true;
            // Paths are ordered by OrderByAlphaNumeric with desc set to true.
            var allPaths = EnumerableExtension.OrderByAlphaNumeric(paths.AsEnumerable(), x => x, desc);

            if (numImagesToLoad < 0)
            {
                numImagesToLoad = paths.Length;
            }

            // Reverse, Take, Reverse keeps the last numImagesToLoad items in their order: c, b, a
            // with a limit of 2 gives b, a. A negative limit means all paths.
            var limitedPaths = allPaths.Reverse().Take(numImagesToLoad).Reverse();
            ImportImagesProc importer = null;

            /* Trick to move custom background to Local App */
            if (cloneToLocalApp)
            {
                importer = SetImageFromDiskEx;
            }
            else
            {
                importer = SetImageFromDisk;
            }
            // Each top-level path adds an equal share to ThemeImportPercentage, e.g. 4 paths give
            // 25.125 each, summing to 100.5; a folder counts as one step however many files it
            // holds. With no paths the loop does not run.
            float ImagesToPercentageOfImportTheme = 100.5f / new List<string>(limitedPaths).Count;
            foreach (var path in limitedPaths)
            {
                // If the import is stopped or paused
                if (FeatureToImport == SupportFeature.PRESENTATION && ImportingSlide)
                {
                    // For a running slide or theme import, STOP ends the whole import before the
                    // next path, and PAUSE holds this thread in TIME_WAIT_ENUMERATE sleeps until
                    // the status changes.
                    if (importSlideStatus == ImportStatus.STOP)
                    {
                        return;
                    }
                    while (importSlideStatus == ImportStatus.PAUSE)
                    {
                        Thread.Sleep(TIME_WAIT_ENUMERATE);
                    }
                }
                else if (FeatureToImport == SupportFeature.THEMES && ImportingTheme)
                {
                    if (importThemeStatus == ImportStatus.STOP)
                    {
                        return;
                    }
                    while (importThemeStatus == ImportStatus.PAUSE)
                    {
                        Thread.Sleep(TIME_WAIT_ENUMERATE);
                    }
                }

                try
                {
                    // A folder imports its top-level image files matched by extension, ignoring
                    // case, in the same alphanumeric order; subfolders are not searched.
                    if (System.IO.Directory.Exists(path))
                    {
                        /*
                         * This signals a directory was selected. Import every supported
                         * file type from the directory instead.
                         */
                        Regex imageExtensionPattern = new Regex(@"^.*\.(png|jpg|jpeg|bmp)", RegexOptions.IgnoreCase);
                        var imagePaths = EnumerableExtension.OrderByAlphaNumeric(
                            Directory.EnumerateFiles(path, "*", SearchOption.TopDirectoryOnly)
                                .Where(x => imageExtensionPattern.IsMatch(x)), x => x, desc);

                        foreach (var imagePath in imagePaths)
                        {
                            if (importer.Invoke(imagePath, FeatureToImport, null, insertIndex))
                            {
                                insertedCollection?.Insert(0, observableCollection[insertCollectIndex]);
                            }
                        }
                    }
                    else if (System.IO.File.Exists(path))
                    {
                        if (importer.Invoke(path, FeatureToImport, null, insertIndex))
                        {
                            insertedCollection?.Insert(0, observableCollection[insertCollectIndex]);
                        }                        
                    }

                    // Paths that are neither a file nor a folder are skipped silently but still
                    // count toward the percentage.
                    if (FeatureToImport == SupportFeature.THEMES && ImportingTheme)
                    {
                        this.ThemeImportPercentage += ImagesToPercentageOfImportTheme;
                    }                    
                }
                catch (Exception e)
                {
                    if (mLogger != null)
                    {
                        mLogger.Log(Severity.ERROR, "ImportImageFiles exception: " + e.ExceptionInfo());
                    }
                }
            }
        }
        /// <summary>
        /// After an avatar is created, uploads it and its thumbnail to the cloud if the avatar
        /// creator is enabled and a slot remains. On success cloudId and status become the new id
        /// and SYNCED; otherwise both ref values stay as passed in. A full quota is only logged,
        /// while other upload errors are logged and shown in a message box.
        /// </summary>
        private void AvatarUploadAfterCreated(string path, ref string cloudId, ref CreatorAvatarStatus status)
        {
            string uploadedCloudId = string.Empty;
            string jwt = string.Empty;
            string errorMsg = string.Empty;

            if (AvatarCreatorEnabled)
            {
                int avatarNumRemain = avatarCloudController.GetRemainSlotNumber();
                AvatarCloudController.ErrorCode uploadResult = AvatarCloudController.ErrorCode.UNKNOWN;

                if (avatarNumRemain > 0)
                {
                    uploadResult = avatarCloudController.UploadAvatar(path, GetAvatarThumbnailPath(path),
                        out uploadedCloudId, out jwt, out errorMsg);
                }
                else
                {
                    uploadResult = AvatarCloudController.ErrorCode.EXCEED_LIMIT;
                }

                if (uploadResult == AvatarCloudController.ErrorCode.OK)
                {
                    cloudId = uploadedCloudId;
                    status = CreatorAvatarStatus.SYNCED;
                }
                else
                {
                    if (uploadResult == AvatarCloudController.ErrorCode.EXCEED_LIMIT)
                    {
                        mLogger.Log(Severity.INFO, "Exceed limit of avatar. Try upload later");
                    }
                    else
                    {
                        mLogger.Log(Severity.ERROR, "Fail to upload avatar to cloud: " + errorMsg);

                        ResourceManager resource_manager = new ResourceManager(
                            "CameraUI.MidaVik", System.Reflection.Assembly.GetExecutingAssembly());
                        MessageBoxImage icon = System.Windows.MessageBoxImage.Error;
                        
                        ChromaCamMessageBox.ShowUnique(resource_manager.GetString("avatar_creator_fail_to_upload"), 
                        "ChromaCam", MessageBoxButton.OK, icon);
                    }
                }
            }

            // Whatever the outcome, even with the creator disabled, the whole folder holding path
            // is deleted recursively, so the avatar must sit in its own working folder.
            string dir = Path.GetDirectoryName(path);
            if (Directory.Exists(dir))
            {
                Directory.Delete(dir, true);
            }
        }

    }
}
