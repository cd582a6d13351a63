/*
 * Runs the control panel's first-time tour, social and upgrade links, the streaming-effect editor
 * and the logo (watermark) and animation settings. An effect is built in the shared newEffect
 * object. AddEffectImage_Click checks a picked image and opens the edit form.
 * UpdateEffectAnimation writes newEffect to a temporary JSON file and points the client at it as a
 * live preview. SaveEffect_Click validates through CanSaveEffect, moves the image beside the
 * effect JSON, serializes it and shows it in StreamingEffectsCollection, while
 * CancelEffectEditing_Click restores the animation of the effect that was selected before editing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using CameraUI.Properties;

namespace CameraUI
{
    public partial class ControlPanel : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Deselect the selected effect. Runs on UI thread
        /// </summary>
        private void DeselectEffect()
        {
            // Settings and bound properties are changed here, so a call from another thread is
            // marshalled synchronously onto the UI thread, where the method runs again.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(() => DeselectEffect());
            }
            else
            {
                this.CurrStreamingEffect = null;

                // Index 0 is persisted as the current effect, so the cleared selection is what
                // Settings.Default holds after Save.
                Settings.Default.CurrentStreamingEffectIndex = 0;
                Settings.Default.Save();

                this.ErrorHandledClientCall(() =>
                {
                    // As in AddEffectImage_Click, an empty config file name clears the client's
                    // running animation.
                    this.client.SetAnimationConfigFileName("");
                });
            }
        }

        #region FIRST TIME USER EXPERIENCE
        private void btnTourNext_Click(object sender, RoutedEventArgs e)
        {
            // mFirstTimeTour holds the number of the visible tour page, starting at 1. It is
            // advanced first, and the switch then hides the old page and shows the new one.
            mFirstTimeTour += 1;
            switch(mFirstTimeTour)
            {
                case 2:
                    stkpnlProductTour1.Visibility = Visibility.Collapsed;
                    stkpnlProductTour2.Visibility = Visibility.Visible;
                    // Leaving page 1 makes Previous usable; btnTourPrevious_Click disables it
                    // again on returning to 1.
                    btnTourPrevious.IsEnabled = true;
                    break;
                case 3:
                    stkpnlProductTour2.Visibility = Visibility.Collapsed;
                    stkpnlProductTour3.Visibility = Visibility.Visible;
                    break;
                case 4:
                    stkpnlProductTour3.Visibility = Visibility.Collapsed;
                    stkpnlProductTour4.Visibility = Visibility.Visible;
                    // On the last page the Next button's text is replaced with the TourDoneButton
                    // string, and the next click (count 5) closes the tour.
                    System.Resources.ResourceManager resManager = new System.Resources.ResourceManager("CameraUI.MidaVik", System.Reflection.Assembly.GetExecutingAssembly());
                    btnTourNext.Text = resManager.GetString("TourDoneButton");
                    break;
                case 5:
                    stkpnlProductTour4.Visibility = Visibility.Collapsed;
                    // Count 5 hides the tour overlay and enables the panel. Higher counts reach
                    // default and change nothing.
                    grdFirstTimeMainPanel.Visibility = Visibility.Collapsed;
                    EnableControlPanel();
                    break;
                default:
                    break;
            }
        }

        private void btnTourPrevious_Click(object sender, RoutedEventArgs e)
        {
            // Mirrors btnTourNext_Click: the counter is decremented first, then the page above the
            // new value is hidden. Values outside 1 to 3 change nothing.
            mFirstTimeTour -= 1;
            switch (mFirstTimeTour)
            {
                case 1:
                    stkpnlProductTour2.Visibility = Visibility.Collapsed;
                    stkpnlProductTour1.Visibility = Visibility.Visible;
                    btnTourPrevious.IsEnabled = false;
                    break;
                case 2:
                    stkpnlProductTour3.Visibility = Visibility.Collapsed;
                    stkpnlProductTour2.Visibility = Visibility.Visible;
                    break;
                case 3:
                    stkpnlProductTour4.Visibility = Visibility.Collapsed;
                    stkpnlProductTour3.Visibility = Visibility.Visible;
                    // Going back from the last page restores the Next label that btnTourNext_Click
                    // replaced at count 4.
                    System.Resources.ResourceManager resManager = new System.Resources.ResourceManager("CameraUI.MidaVik", System.Reflection.Assembly.GetExecutingAssembly());
                    btnTourNext.Text = resManager.GetString("TourNextButton");
                    break;
                default:
                    break;
            }
        }

        private void btnTourSkip_Click(object sender, RoutedEventArgs e)
        {
            // Skipping hides all four pages whatever page is showing, and mFirstTimeTour is left
            // as it was.
            stkpnlProductTour1.Visibility = Visibility.Collapsed;
            stkpnlProductTour2.Visibility = Visibility.Collapsed;
            stkpnlProductTour3.Visibility = Visibility.Collapsed;
            stkpnlProductTour4.Visibility = Visibility.Collapsed;
            grdFirstTimeMainPanel.Visibility = Visibility.Collapsed;
            EnableControlPanel();
        }

        private void btnSocialFacebook_Click(object sender, RoutedEventArgs e)
        {
            ((App)Application.Current).PostMetric("ChromaCam click facebook");

            string target = "https://www.facebook.com/ExampleCompany/";
            try
            {
                // Starting a process with a URL opens it with the shell's default handler. Any
                // failure, such as no registered browser, is swallowed, so the click then does
                // nothing.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(target));
            }
            catch { /* Nothing to do */}
        }

        private void btnSocialYouTube_Click(object sender, RoutedEventArgs e)
        {
            ((App)Application.Current).PostMetric("ChromaCam click youtube");

            string target = "https://www.youtube.com/ExampleCompany";
            try
            {
                // Same pattern as the other social buttons: the metric is posted first, then any
                // launch failure is ignored.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(target));
            }
            catch { /* Nothing to do */}
        }

        private void btnSocialTwitter_Click(object sender, RoutedEventArgs e)
        {
            ((App)Application.Current).PostMetric("ChromaCam click twitter");

            string target = "https://twitter.com/ExampleCompany";
            try
            {
                // Same pattern as the other social buttons: the metric is posted first, then any
                // launch failure is ignored.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(target));
            }
            catch { /* Nothing to do */}
        }
        #endregion

        #region Streaming Effects
        private void SaveEffect_Click(object sender, RoutedEventArgs e)
        {
            // The command is the lower-cased effect name, and the JSON file name uses the same
            // lower-cased name, so names that differ only in case map to one file.
            newEffect.command = EffectName.ToLower();
            /// <New Effect>
            string jsonpath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) +
                    "\\milerel\\ChromaCam\\Effects\\json\\" + EffectName.ToLower() + ".json";

            // Validation runs before any file or list change. On failure CanSaveEffect has already
            // shown its message and nothing is modified.
            if (!CanSaveEffect(isEditEffect, jsonpath))
            {
                return;
            }

            // When an edit renames the command, the old command is passed to RemoveEffectFromList
            // before the new file is written.
            if (isEditEffect && CurrStreamingEffect != null && CurrStreamingEffect.JsonData != null && newEffect.command != CurrStreamingEffect.JsonData.command)
            {
                RemoveEffectFromList(CurrStreamingEffect.JsonData.command);
            }

            newEffect.response = BotResponse;
            // A null or empty category key falls back to effect_other.
            newEffect.category = (EffectCategorySelected.Key == string.Empty || EffectCategorySelected.Key == null) ? "effect_other" : EffectCategorySelected.Key;

            // Clear selected
            EffectCategorySelected = new KeyValuePair<string, string>(null, null);

            // Copy old effect image file to new effect file path
            string effectOutputFileName = jsonpath.Replace(".json", ".png");
            // The image path is derived from the JSON path by dropping the json subfolder and
            // switching the extension. For example, ...\Effects\json\wave.json gives
            // ...\Effects\wave.png.
            effectOutputFileName = effectOutputFileName.Replace("json\\", "");

            // The image moves only when it is not already at that path: it is copied with
            // overwrite, the source is deleted, then newEffect.filename is updated. If the copy or
            // delete throws, the error is logged and filename keeps its old value.
            if (newEffect.filename.ToLower() != effectOutputFileName.ToLower())
            {
                try
                {
                    if (File.Exists(newEffect.filename))
                    {
                        File.Copy(newEffect.filename.ToLower(), effectOutputFileName.ToLower(), true);
                        File.Delete(newEffect.filename);
                        newEffect.filename = effectOutputFileName.ToLower();
                    }
                }
                catch (Exception ex)
                {
                    if (mLogger != null)
                    {
                        mLogger.Log(psy.Severity.Error, "SaveEffect_Click copy image exception: " + ex.Message);
                    }
                }
            }

            /* Convert effect object to json string */
            this.SerialWriteNewEffect(jsonpath, newEffect);


            /* Add new effect to view */
            int? previewIndex = null;
            // previewIndex is the slot where the saved effect will appear. An edit that keeps its
            // name reuses the old effect's position.
            if (isEditEffect)
            {
                previewIndex = this.StreamingEffectsCollection.IndexOf(CurrStreamingEffect);
                // The old entry leaves the collection before StreamingEffectImagePreview adds the
                // saved one.
                this.StreamingEffectsCollection.Remove(CurrStreamingEffect);
                // If effect has changed, remove from json directory and remove from list
                if (newEffect.command.ToLower() != CurrStreamingEffect.JsonData.command.ToLower())
                {
                    // A renamed effect leaves its old image (URL) and JSON (JsonData.filename)
                    // behind. Both are deleted, and a failure is only logged.
                    string origJsonPath = CurrStreamingEffect.JsonData.filename;
                    string origImgPath = CurrStreamingEffect.URL;
                    try
                    {
                        File.Delete(origImgPath);
                        File.Delete(origJsonPath);
                    }
                    catch (Exception ex)
                    {
                        if (mLogger != null)
                        {
                            mLogger.Log(psy.Severity.Error, "SaveEffect_Click delete exception: " + ex.Message);
                        }
                    };

                    // The new position follows the JSON file's place in the folder listing; see
                    // GetEffectInsertIndex.
                    var insertIndex = GetEffectInsertIndex(Path.GetFileName(jsonpath));

                    previewIndex = insertIndex;
                }
            }
            else
            {
                // A new effect is positioned the same way as a renamed one.
                var insertIndex = GetEffectInsertIndex(Path.GetFileName(jsonpath));
                previewIndex = insertIndex;
            }

            // StreamingEffectImagePreview receives the image, the JSON path and previewIndex. The
            // selection steps below run only when it reports Read.
            ControlPanel.ImageStatus imgStatus = StreamingEffectImagePreview(newEffect.filename, jsonpath, previewIndex);

            if (imgStatus == ControlPanel.ImageStatus.Read)
            {
                // Selection flags are cleared on the UI thread. PreviousStreamingEffect, set in
                // AddEffectImage_Click, is dropped unless it is also the current effect.
                this.Dispatcher.Invoke(() =>
                {
                    if (PreviousStreamingEffect != null && PreviousStreamingEffect != CurrStreamingEffect)
                    {
                        PreviousStreamingEffect.Selected = false;
                        PreviousStreamingEffect = null;
                    }

                    if (CurrStreamingEffect != null)
                    {
                        CurrStreamingEffect.Selected = false;
                    }
                });

                // A new effect is selected through the normal click handler, while an edited one
                // is marked selected directly at its slot.
                if (!isEditEffect)
                {
                    VideoEffectSelect_Click(StreamingEffectsCollection[previewIndex.Value], null);
                }
                else
                {
                    CurrStreamingEffect = StreamingEffectsCollection[previewIndex.Value];
                    CurrStreamingEffect.Selected = true;
                }

                UpdateEffectsList(CurrStreamingEffect);
            }

            // UpdateEffectAnimation runs even when the preview did not return Read. The form then
            // closes and the edit flag is reset.
            UpdateEffectAnimation();
            IsShowEffectEditForm = isEditEffect = false;
            /// </New Effect>
        }

        /// <summary>
        /// Checks run in order, and the first failure picks the message: empty name, name taken, no
        /// image, non-ASCII or non-alphanumeric name, non-ASCII response, no movement. A name
        /// counts as taken when its JSON exists for a new effect, or when an edit renames the
        /// command to one whose file exists. Saving an edit under its own name may overwrite its
        /// file.
        /// </summary>
        private bool CanSaveEffect(bool edited, string jsonpath)
        {
            string err = string.Empty;

            System.Resources.ResourceManager resManager = new System.Resources.ResourceManager("CameraUI.MidaVik", System.Reflection.Assembly.GetExecutingAssembly());

            if (resManager != null)
            {
                if (string.IsNullOrEmpty(EffectName))
                {
                    err = resManager.GetString("ErrCmd");
                }
                else if ((!edited && File.Exists(jsonpath)) || (edited && CurrStreamingEffect != null && CurrStreamingEffect.JsonData != null && CurrStreamingEffect.JsonData.command != null && CurrStreamingEffect.JsonData.command.ToLower() != EffectName.ToLower() && File.Exists(jsonpath)))
                {
                    err = resManager.GetString("ErrCmdExists");
                }
                else if (newEffect.filename == "")
                {
                    err = resManager.GetString("ErrEmptyImg");
                }
                else if (EffectName.Any(c => c > 128) || EffectName.Any(ch => !Char.IsLetterOrDigit(ch)))
                {
                    // Char.IsLetterOrDigit alone accepts non-Latin letters, so the extra c > 128
                    // test rejects them too. Spaces and punctuation fail the second test.
                    err = resManager.GetString("ErrInvalidCmd");
                }
                else if (BotResponse.Any(c => c > 128))
                {
                    err = resManager.GetString("ErrInvalidMsg");
                }
                else if (newEffect.movement == "")
                {
                    err = resManager.GetString("ErrMvmt");
                }

                // err is still empty only when every check passed.
                if (err != "")
                {
                    ChromaCamMessageBox.Show(err, "", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return false;
                }
            }
            else
            {
                WriteLog("myMng is null", psy.Severity.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Get insert index of new effect
        /// </summary>
        /// <param name="newEffectFileName"></param>
        /// <returns></returns>
        private int GetEffectInsertIndex(string newEffectFileName)
        {
            // Returns the position of the file name among the entries of the effects JSON folder,
            // in the order EnumerateFileSystemEntries yields them, plus 2. For example, entries
            // a.json, b.json and c.json with b.json give 1 + 2 = 3. A name that is not found
            // leaves idx at 0 and gives 2. The _temp.json preview written by UpdateEffectAnimation
            // lives in the same folder and is counted like any other entry.
            int idx = 0;
            var fileEntries = Directory.EnumerateFileSystemEntries(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) +
                    "\\milerel\\ChromaCam\\Effects\\json");
            for (int i = 0; i < fileEntries.Count(); i++)
            {
                var f = Path.GetFileName(fileEntries.ElementAt(i));
                if (newEffectFileName == f)
                {
                    idx = i;
                    break;
                }
            }

            idx += 2;   // first index in view is blank image; effect is declared on filename. 

            return idx;
        }

        /// <summary>
        /// Undoes the preview started by AddEffectImage_Click and closes the form without writing
        /// anything.
        /// </summary>
        private void CancelEffectEditing_Click(object sender, RoutedEventArgs e)
        {
            /* Cancel new effect */
            IsShowEffectEditForm = false;
            EffectCategorySelected = new KeyValuePair<string, string>(null, null);

            // Restore animation file state
            // (effect selected)
            if (PreviousStreamingEffect != null)
            {
                // The effect selected before the editor opened becomes current again.
                this.CurrStreamingEffect = PreviousStreamingEffect;
                PreviousStreamingEffect = null;

                // At position 0, with no background presentation and no edit in progress, the
                // client gets an empty update file name. Any other case points the client back at
                // the restored effect's URL.
                if (this.StreamingEffectsCollection.IndexOf(CurrStreamingEffect) == 0 && !IsBackgroundPresentationMode && !isEditEffect)
                {
                    this.ErrorHandledClientCall(() =>
                    {
                        this.client.SetAnimationUpdateFileName(string.Empty);
                    });
                }
                else
                {
                    this.ErrorHandledClientCall(() =>
                    {
                        this.client.SetAnimationUpdateFileName(this.CurrStreamingEffect.URL);
                    });
                }
            }
            // No effect selected, disable animation file updates
            else
            {
                // With nothing to restore, the empty name replaces the _temp.json path set by
                // UpdateEffectAnimation.
                this.ErrorHandledClientCall(() =>
                {
                    this.client.SetAnimationUpdateFileName(string.Empty);
                });
            }

            // Delete filename only used to preview effect
            try
            {
                // For a new effect the image at newEffect.filename is deleted. During an edit it
                // is left in place, because the saved effect still uses it.
                if (File.Exists(newEffect.filename) && !isEditEffect)
                {
                    File.Delete(newEffect.filename);
                }
            }
            catch (Exception ex)
            {
                this.mLogger.Log(psy.Severity.Error, "CancelEffectEditing_Click error: " + ex.Message);
            }

            // The edit flag is reset last, because the checks above still need its value.
            isEditEffect = false;
        }

        /// <summary>
        /// Writes the effect as JSON with default serializer settings, creating or overwriting the
        /// file. Any error is logged and not rethrown, so callers cannot tell whether the write
        /// failed.
        /// </summary>
        private void SerialWriteNewEffect(string path, EffectJson effect)
        {
            try
            {
                var serializer = new Newtonsoft.Json.JsonSerializer();
                using (var sw = new StreamWriter(path))
                using (var writer = new Newtonsoft.Json.JsonTextWriter(sw))
                {
                    serializer.Serialize(writer, effect);
                }
            }
            catch (Exception ex)
            {
                this.mLogger.Log(psy.Severity.Error, "SerialWriteNewEffect error: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns null when the file can't be read or parsed, so callers must check for null.
        /// </summary>
        private EffectJson DeserializeEffect(string path)
        {
            try
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<EffectJson>(File.ReadAllText(path));
            }
            catch (Exception ex)
            {
                this.mLogger.Log(psy.Severity.Error, "SerialWriteNewEffect error: " + ex.Message);
            }

            return null;
        }

        private void MovementSelect_Click(object sender, RoutedEventArgs e)
        {
            // A sender that is not a ThemeButton makes the current movement null through the as
            // cast.
            CurrMovementEffect = sender as ThemeButton;
        }

        /// <summary>
        /// With CacheOption OnLoad the whole file is read during EndInit, so the file is not kept
        /// open afterwards. DecodePixelHeight 86 decodes at that height and scales the width to
        /// keep the aspect ratio.
        /// </summary>
        private BitmapImage GetEffectImage(string path)
        {
            BitmapImage bi = new BitmapImage();
            bi.BeginInit();
            bi.UriSource = new Uri(path, UriKind.RelativeOrAbsolute);
            bi.CacheOption = BitmapCacheOption.OnLoad;
            bi.DecodePixelHeight = 86;
            bi.EndInit();
            return bi;
        }

        /// <summary>
        /// Starts the editor. Without the streaming-effects feature the upgrade flow runs instead.
        /// Otherwise the picked PNG is copied to a Temp folder under a converted name and checked
        /// for pixel count and by the client. newEffect is then reset to defaults and the edit form
        /// opens with a live preview. Any other exception is logged and the form stays closed.
        /// </summary>
        private void AddEffectImage_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!IsFeatureEnabled(ElroRia.PremiumFeatures.STREAMING_EFFECTS))
                {
                    ((App)Application.Current).PostMetric("ChromaCam Upgrade Popup");
                    btnGetFullVersion_Click(null, null);
                    return;
                }

                // newEffect is created only when missing; otherwise the existing object is reused.
                if (newEffect == null)
                {
                    newEffect = new EffectJson();
                }

                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                dlg.Multiselect = false;
                dlg.Filter = "Images (*.png)|*.png";
                // ShowDialog returns bool?, so a cancelled dialog and a null result are both
                // ignored.
                if (dlg.ShowDialog() == true)
                {
                    /* Import effect image */
                    string img_path = dlg.FileName;

                    // Hack to fix non-ascii (ex.Chinese) filenames and paths - copy image to safe path and filename
                    if (img_path.Any(c => c < 128))
                    {
                        // The file name without extension is passed through alphanumericConverter
                        // before it is used in the Temp path.
                        var resName = Path.GetFileNameWithoutExtension(img_path);
                        resName = alphanumericConverter(resName);

                        // Added temp folder so that file monitoring does not get triggered and cause QAs to think we're double adding the image
                        string effDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\milerel\\ChromaCam\\Temp\\";

                        //Check to afirm directory is existed
                        if (!Directory.Exists(effDir))
                        {
                            Directory.CreateDirectory(effDir);
                        }

                        // Check overflow path - backgroundpresets\myuser\
                        if (effDir.Length + resName.Length + 3 > MAX_FOLDER_NAME_LENGTH)
                        {
                            // Truncation keeps the path under MAX_FOLDER_NAME_LENGTH. For example,
                            // a limit of 100 and an effDir of 80 characters give a 15-character
                            // name, and with .png the path is 99 characters.
                            resName = resName.Substring(0, MAX_FOLDER_NAME_LENGTH - (effDir.Length) - 5);
                        }
                        string filePath = effDir + resName + ".png";

                        // Delete previous file if name exists
                        if (File.Exists(filePath))
                        {
                            // An older copy with the same name is removed first, because File.Copy
                            // without overwrite would throw.
                            File.Delete(filePath);
                        }

                        // Try import path containing
                        try
                        {
                            // A failed copy is only logged. img_path still switches to filePath,
                            // so opening the missing file below fails and ErrImg is shown.
                            File.Copy(img_path, filePath);
                        }
                        catch (Exception ex)
                        {
                            mLogger.Log(psy.Severity.Error, string.Format("Fail to copy effect image: {0}", ex));
                        }

                        // Set imagepath to safe path
                        img_path = filePath;

                    }

                    var manager = new System.Resources.ResourceManager("CameraUI.MidaVik", System.Reflection.Assembly.GetExecutingAssembly());
                    try
                    {
                        List<byte[]> imageTypes = new List<byte[]>();
                        imageTypes.Add(new byte[] { 0xFF, 0xD8 });              // JPEG
                        imageTypes.Add(new byte[] { 0x42, 0x4D });              // BMP
                        imageTypes.Add(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
                        using (var readStream = new FileStream(img_path, FileMode.Open, FileAccess.Read))
                        {
                            // An empty file skips the size check here and is left to the client's
                            // GetImgStatus.
                            if (readStream.Length > 0)
                            {
                                readStream.Read(headerData, 0, headerData.Length);

                                try
                                {
                                    using (System.Drawing.Image addedImg = System.Drawing.Image.FromStream(readStream, false, false))
                                    {
                                        // Width times height is compared with
                                        // MAX_DIMENSIONS_PRODUCT; for example, 4000 × 3000 is
                                        // 12,000,000 pixels. The image is opened with image-data
                                        // validation off, so this step mainly needs the header to
                                        // parse.
                                        int totCount = addedImg.Width * addedImg.Height;
                                        addedImg.Dispose();
                                        if (totCount > MAX_DIMENSIONS_PRODUCT)
                                        {
                                            ChromaCamMessageBox.Show(manager.GetString("ErrImgSize"), "", MessageBoxButton.OK, MessageBoxImage.None);
                                            return;
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                    // Any failure to decode the image shows the generic image
                                    // error and stops the import.
                                    ChromaCamMessageBox.Show(manager.GetString("ErrImg"), "", MessageBoxButton.OK, MessageBoxImage.None);
                                    return;
                                }
                            }
                        }
                    }
                    catch
                    {
                        // Failures to open or read the file, including after a failed Temp copy,
                        // end here.
                        ChromaCamMessageBox.Show(manager.GetString("ErrImg"), "", MessageBoxButton.OK, MessageBoxImage.None);
                        return;
                    }

                    bool image_valid = false;
                    // image_valid starts false, so the image is rejected unless the client call
                    // completes and returns true.
                    this.ErrorHandledClientCall(new System.Action(() => { image_valid = client.GetImgStatus(img_path); }));

                    if (image_valid == false)
                    {
                        ChromaCamMessageBox.Show(manager.GetString("ErrImg") + " " + img_path, "", MessageBoxButton.OK, MessageBoxImage.None);
                        return;
                    }

                    /* Prepare data for image adding*/
                    // If first time open didn't have any effects, noselectedeffect is still true and this would fail
                    if (CurrStreamingEffect != null && CurrStreamingEffect.Selected == true)
                    {
                        // The selected effect is remembered so CancelEffectEditing_Click can
                        // restore it and SaveEffect_Click can clear its flag.
                        PreviousStreamingEffect = CurrStreamingEffect;
                    }

                    newEffect.filename = img_path;

                    // The backdrop colour offsets start from the class defaults for each new
                    // image.
                    newEffect.b_offset = EFFECT_BACKDROP_COLOR_B_DEFAULT;
                    newEffect.g_offset = EFFECT_BACKDROP_COLOR_G_DEFAULT;
                    newEffect.r_offset = EFFECT_BACKDROP_COLOR_R_DEFAULT;

                    if (client != null) // clean animation
                    {
                        this.ErrorHandledClientCall(() =>
                        {
                            // The running animation is cleared so that only the preview from
                            // UpdateEffectAnimation shows.
                            this.client.SetAnimationConfigFileName("");
                        });
                    }
                    // Editor fields go back to their defaults: empty name, 10 images, speed 50,
                    // size 50, the first movement, and no category or response.
                    EffectName = string.Empty;
                    EffectImage = GetEffectImage(img_path);
                    EffectNumImages = (double)10;
                    EffectSpeed = (double)50;
                    EffectSize = (double)50;
                    CurrMovementEffect = EffectMovementCollection[0];
                    EffectCategorySelected = new KeyValuePair<string, string>(null, null);
                    BotResponse = string.Empty;

                    // Whether a preview is written now depends only on newEffect.isValid().
                    UpdateEffectAnimation();

                    IsShowEffectEditForm = true;
                }
            }
            catch (Exception ex)
            {
                if (mLogger != null)
                {
                    mLogger.Log(psy.Severity.Error, "AddEffectImage_Click error: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Replaces each character not in chars with one picked by random.Next from chars, keeping
        /// the length; 'my pic' becomes 'my', a random character, then 'pic'. The replacement runs
        /// only when the string has at least one character below 128; otherwise the string is
        /// returned unchanged. Because Random is used, the same name can give a different result on
        /// each call.
        /// </summary>
        private string alphanumericConverter(string oldString)
        {
            if (oldString.Any(c => c < 128) == true)
            {
                StringBuilder newString = new StringBuilder(oldString);
                const string chars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
                Random random = new Random();
                for (int i = 0; i < oldString.Length; i++)
                {
                    if (!chars.Contains(oldString[i]))
                    {
                        newString[i] = chars[random.Next(0, chars.Length - 1)];
                    }
                }
                return newString.ToString();
            }

            return oldString;
        }

        /// <summary>
        /// Live preview: when newEffect passes isValid, it is written to _temp.json in the effects
        /// JSON folder and the client's animation-update file is set to that path. Otherwise
        /// nothing is written, and the client keeps its previous update file.
        /// </summary>
        private void UpdateEffectAnimation()
        {
            if (newEffect.isValid())
            {
                var temp_jsonpath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) +
                        "\\milerel\\ChromaCam\\Effects\\json\\_temp.json";

                // The temporary file is rewritten on every call, so each change replaces the
                // previous preview.
                SerialWriteNewEffect(temp_jsonpath, newEffect);
                this.ErrorHandledClientCall(() =>
                {
                    this.client.SetAnimationUpdateFileName(temp_jsonpath);
                });
            }
        }
        #endregion

        #region OVERLAY && SOCIAL
        /// <summary>
        /// Copies an image into the effects folder as name.png, with overwrite, but only when
        /// DisplayImagePreview reports Read. A null path returns at once, a missing file is
        /// skipped, and errors are logged.
        /// </summary>
        private void ImportEffectImage(string path, string name)
        {
            try
            {
                if (path == null)
                    return;

                if (File.Exists(path))
                {
                    ImageStatus imgStatus = DisplayImagePreview(path, true, 5, null, ControlPanel.SupportFeature.STREAMING_EFFECT);

                    if (imgStatus == ImageStatus.Read)
                    {
                        string fileTo = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                                        "\\milerel\\ChromaCam\\Effects\\" + name + ".png";
                        System.IO.File.Copy(path, fileTo, true);
                    }
                }
            }
            catch (Exception ex)
            {
                mLogger.Log(psy.Severity.Error, "ImportEffectImage error: " + ex.Message);
            }
        }
        #endregion

        #region OVERLAY

        /// <summary>
        /// Clears the stored Twitch channel, email and tokens and saves that. It then loads the
        /// authorization page in the embedded browser with its cookies cleared, and finally
        /// switches the chat bot off in the client.
        /// </summary>
        private void btnTwitchLogout_Click(object sender, RoutedEventArgs e)
        {
            Settings.Default.TwitchChannelName = "";
            Settings.Default.TwitchEmail = "";
            Settings.Default.TwitchOauthToken = "";
            Settings.Default.TwitchRefreshToken = "";
            Settings.Default.AreTwitchSettingsSet = false;
            Settings.Default.Save();

            //Tabbed back into Twitch
            this.Dispatcher.Invoke(() =>
            {
                //Set the webbrowser to the sign-on page
                mTransparentWebBrowserTwitch.Source = "";
                mTransparentWebBrowserTwitch.clearCookies();
                // The authorization URL is set after Source is blanked and cookies are cleared, so
                // the browser loads the sign-in page again.
                string authorizationUrl = TwitchOAuth.GetAuthorizationURL();
                mTransparentWebBrowserTwitch.Source = authorizationUrl;
                this.IsShowOAuthLoginPanel = true;
                this.IsTwitchBotChecked = false;
            });
            this.ErrorHandledClientCall(() =>
            {
                this.client.SetTwitchBotActive(false);
            });
        }

        public void btnOverlayUpgrade_Click(object sender, RoutedEventArgs e)
        {
            // Run a background thread worker - otherwise, the nxcloud.getautologintoken can cause a deadlock.
            System.ComponentModel.BackgroundWorker wait_thread = new System.ComponentModel.BackgroundWorker();
            wait_thread.DoWork += delegate (object obj, System.ComponentModel.DoWorkEventArgs worker_e)
            {
                ((App)Application.Current).PostMetric("ChromaCam click upgrade redirect link");

                // The upgrade URL is the website setting plus UPGRADE_URLS. When GetAutoLoginToken
                // returns a non-empty token, it is appended as a token query parameter.
                string page_to_upgrade = CameraUI.Properties.Settings.Default.CompanyWebsite + UPGRADE_URLS;
                var auth_token = ((App)Application.Current).m_nxCloud.GetAutoLoginToken();
                if (!String.IsNullOrEmpty(auth_token))
                {
                    page_to_upgrade = CameraUI.Properties.Settings.Default.CompanyWebsite + UPGRADE_URLS + "?token=" + auth_token;
                }

                try
                {
                    // This runs on the worker thread. A failure to launch is swallowed, and no
                    // result is reported back to the UI.
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(page_to_upgrade));
                }
                catch { /* Nothing to do */}
            };

            wait_thread.RunWorkerAsync();
        }

        /// <summary>
        /// Works like btnOverlayUpgrade_Click with AVATAR_CREATOR_UPGRADE_URLS. When
        /// IsEnterpriseEnabled is true, a message is shown through ShowUnique instead and no page
        /// is opened.
        /// </summary>
        public void btnAvatarCreatorOverlayUpgrade_Click(object sender, RoutedEventArgs e)
        {
            if (IsEnterpriseEnabled == true)
            {
                System.Resources.ResourceManager assemblyResources = new System.Resources.ResourceManager("CameraUI.MidaVik", System.Reflection.Assembly.GetExecutingAssembly());
                ChromaCamMessageBox.ShowUnique(assemblyResources.GetString("avatar_creator_enterprise_upgrade_msg"), "ChromaCam", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // Run a background thread worker - otherwise, the nxcloud.getautologintoken can cause a deadlock.
            System.ComponentModel.BackgroundWorker wait_thread = new System.ComponentModel.BackgroundWorker();
            wait_thread.DoWork += delegate (object obj, System.ComponentModel.DoWorkEventArgs worker_e)
            {
                ((App)Application.Current).PostMetric("Avatar Creator click upgrade redirect link");

                string page_to_upgrade = CameraUI.Properties.Settings.Default.CompanyWebsite + AVATAR_CREATOR_UPGRADE_URLS;
                var auth_token = ((App)Application.Current).m_nxCloud.GetAutoLoginToken();
                if (!String.IsNullOrEmpty(auth_token))
                {
                    page_to_upgrade = CameraUI.Properties.Settings.Default.CompanyWebsite + AVATAR_CREATOR_UPGRADE_URLS + "?token=" + auth_token;
                }

                try
                {
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(page_to_upgrade));
                }
                catch { /* Nothing to do */}
            };

            wait_thread.RunWorkerAsync();
        }

        /// <summary>
        /// Closing the upgrade overlay reselects the tab named by Settings.Default.ActiveMode. An
        /// unknown mode leaves the selection unchanged.
        /// </summary>
        public void btnThemesOverlayClose_Click(object sender, RoutedEventArgs e)
        {
            ((App)Application.Current).PostMetric("ChromaCam click upgrade later");

            // Set this to make sure it shows the toolbar for the appropriate category
            switch (Settings.Default.ActiveMode)
            {
                case "Backgrounds":
                    IsSelectedBackgrounds = true;
                    break;
                case "Filters":
                    IsSelectedFilters = true;
                    break;
                case "Slides":
                    IsSelectedPresentation = true;
                    break;
                case "Logos":
                    IsSelectedLogo = true;
                    break;
                case "Settings":
                    IsSelectedSettings = true;
                    break;
                case "About":
                    IsSelectedAbout = true;
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region  ADVANCED SETTING
        /// <summary>
        /// Convert tag values to their corresponding enum counterpart.
        /// </summary>
        /// <param name="tag"></param>
        /// <returns></returns>
        private ElroRia.WatermarkLocation TagToWatermarkLocation(string tag)
        {
            // Unknown tags, including null, map to TOP_LEFT, the same as TL.
            ElroRia.WatermarkLocation location = ElroRia.WatermarkLocation.TOP_LEFT;

            switch (tag)
            {
                case "TL":
                    location = ElroRia.WatermarkLocation.TOP_LEFT;
                    break;
                case "TC":
                    location = ElroRia.WatermarkLocation.TOP_CENTER;
                    break;
                case "TR":
                    location = ElroRia.WatermarkLocation.TOP_RIGHT;
                    break;
                case "BL":
                    location = ElroRia.WatermarkLocation.BOTTOM_LEFT;
                    break;
                case "BC":
                    location = ElroRia.WatermarkLocation.BOTTOM_CENTER;
                    break;
                case "BR":
                    location = ElroRia.WatermarkLocation.BOTTOM_RIGHT;
                    break;
            }

            return location;
        }

        internal void SetCropBackground(bool crop_background)
        {
            this.ErrorHandledClientCall(new System.Action(() =>
            {
                client.SetCropBackground(crop_background);
            }));
        }

        /// <summary>
        /// Loads a logo file. A missing file, an extension other than jpg, jpeg, png or bmp, too
        /// many pixels or a load error returns false with a message. On success it sets the
        /// preview, saves the path and reapplies tier features. It also sends the image to the
        /// client when the logo is enabled, and notifies the remote controller.
        /// </summary>
        internal bool WatermarkOpen(string filename)
        {
            var fullpath = System.IO.Path.GetFullPath(filename);
            // Check if watermark is null
            if (!File.Exists(fullpath))
            {
                System.Resources.ResourceManager assemblyResources = new System.Resources.ResourceManager("CameraUI.MidaVik", System.Reflection.Assembly.GetExecutingAssembly());

                // A missing logo from the remote-control folder is only logged; any other missing
                // logo is reported to the user.
                if (!fullpath.Contains(_customLogosRemoteControlPath))
                {
                    ChromaCamMessageBox.Show(assemblyResources.GetString("MissingLogo"), "", MessageBoxButton.OK, MessageBoxImage.None);
                }
                else
                {
                    WriteLog("Logo from RemoteControl is missing", psy.Severity.Warn);
                }

                // Falls back to the bundled sample logo by calling itself. The recursion stops
                // because it runs only when that file exists, and this call still returns false.
                if (File.Exists(GetAbsolutePath("sample logo.png")))
                {
                    WatermarkOpen(GetAbsolutePath("sample logo.png"));
                }

                return false;
            }

            // The extension check ignores case through ToLower and runs only after the file is
            // known to exist.
            var ext = System.IO.Path.GetExtension(filename).ToLower();
            if (!ext.Equals(".jpg") && !ext.Equals(".png") && !ext.Equals(".bmp") && !ext.Equals(".jpeg"))
            {
                ShowDisplayMessage(ImageStatus.ERROR_TYPE, "");
                return false;
            }

            var uri = new Uri(fullpath);
            try
            {
                // Watermark load preview
                BitmapImage bitmap = new BitmapImage(uri);
                // Constructing the BitmapImage loads the image to get its size. The pixel product
                // uses the same MAX_DIMENSIONS_PRODUCT limit as effect images.
                if (bitmap.PixelWidth * bitmap.PixelHeight > MAX_DIMENSIONS_PRODUCT)
                {
                    ShowDisplayMessage(ImageStatus.ERROR_SIZE, "");
                    return false;
                }

                imgWatermarkPreview.Source = bitmap;
                // The full path goes to both mWatermarkPath and the saved setting, and
                // cboWatermarkLocationChanged reads mWatermarkPath later.
                Settings.Default.WatermarkFilename = mWatermarkPath = fullpath;
                Settings.Default.Save();

                SetTierFeatures();

                // Load to MilerelBG - no need to run CheckForSpecialConfig since all setting will remain the same
                if (btnWatermarkEnable.IsChecked.GetValueOrDefault(false) || _tempCustomWatermark)
                {
                    // The selected location's Tag (TL, BR and so on) and the scale slider are
                    // passed along. _tempCustomWatermark also allows this when the enable button
                    // is off.
                    SetWatermarkImage(mWatermarkPath, (cboWatermarkLocation.SelectedItem as ComboBoxItem).Tag as string, sldWatermarkScale.Value);
                }

                remoteController.SendUpdateSettingMessage(NetworkHandler.SettingHandler.SettingType.LogoChange);

                return true;
            }
            catch (Exception ex)
            {
                // A load failure shows the read error, logs the exception message and falls
                // through to return false.
                ShowDisplayMessage(ImageStatus.ERROR_READ, "");
                this.WriteLog(string.Format("Error setting logo with ex: {0}", (ex as Exception).Message), psy.Severity.Error);
            }

            return false;
        }
        private void lnkWatermarkChange_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog fd = new System.Windows.Forms.OpenFileDialog();
            // Only the four extensions that WatermarkOpen accepts are offered, although
            // WatermarkOpen checks them again.
            fd.Filter = "Images (*.png, *.jpg, *.jpeg, *.bmp)|*.png;*.jpg;*.jpeg;*.bmp";
            if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                WatermarkOpen(fd.FileName);
            }
        }

        private void cboWatermarkLocationChanged(object sender, SelectionChangedEventArgs e)
        {
            // Works through the App's control panel instance and its fields rather than through
            // this.
            var myMng = ((App)Application.Current).getControlPanel();
            if (myMng != null)
            {
                if (btnWatermarkEnable.IsChecked.GetValueOrDefault(false) || _tempCustomWatermark)
                {
                    myMng.SetWatermarkImage(myMng.mWatermarkPath, (myMng.cboWatermarkLocation.SelectedItem as ComboBoxItem).Tag as string, myMng.sldWatermarkScale.Value);
                }
            }

            // A null e skips the remote notification, so a direct call can reapply the location
            // without sending LogoChange.
            if (e != null)
            {
                remoteController?.SendUpdateSettingMessage(NetworkHandler.SettingHandler.SettingType.LogoChange);
            }
        }

        private void CboRealIdLocationChanged(object sender, SelectionChangedEventArgs e)
        {
            HandleRealIdOverlay();
        }

        private void LoadAnimationConfigButton_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog fileDialog = new Microsoft.Win32.OpenFileDialog();

            // The dialog has no filter, so the client receives whatever file name is picked.
            if (fileDialog.ShowDialog() == true)
            {
                this.ErrorHandledClientCall(new System.Action(() =>
                {
                    this.client.SetAnimationConfigFileName(fileDialog.FileName);
                }));
            }
        }

        private void RunAnimation_Click(object sender, RoutedEventArgs e)
        {
            TextToggleButton toggle = (TextToggleButton)sender;
            // IsChecked is bool?, so an indeterminate (null) state counts as false.
            bool run_animation = (bool)(toggle.IsChecked == true);
            this.ErrorHandledClientCall(new System.Action(() =>
            {
                this.client.SetRunAnimation(run_animation);
            }));
        }
        #endregion
    }
}
