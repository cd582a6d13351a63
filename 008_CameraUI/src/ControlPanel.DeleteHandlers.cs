/*
 * Handles the control panel's delete and preview actions. It removes themes, slides, videos and
 * avatars from their on-screen collections, keeps the persisted indices and lists in
 * Properties.Settings.Default in step with them, and deletes the files behind them. It also runs a
 * 30-second temporary logo preview, reacts to the watermark and overlay sliders, shows avatar
 * download progress and cancellation, and toggles the large slide preview. Many handlers check
 * whether their event args are null to tell a real click from a programmatic call, and use that to
 * decide whether to send a remoteController update or scroll the item into view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using NetworkHandler;
using NetworkHandler.RemoteHandler;
using NetworkHandler.SettingHandler;
using RalbeRex;
using ElroRia;
using UIResources;

namespace CameraUI{
	public partial class ControlPanel : Window, INotifyPropertyChanged{
		/// <summary>
		/// Countdown timer for the temporary logo preview. It is set to null when a countdown runs
		/// to zero, and the stop path checks it for null first.
		/// </summary>
		private DispatcherTimer mWatermarkEnableFreemiumTimer;

		/// <summary>
		/// Ends a temporary logo preview early: it hides the preview UI, stops any countdown and
		/// clears the temporary watermark flag.
		/// </summary>
		public void StopFreemiumLogoFunctionality(){
			App app = Application.Current as App;
			// The method can be called from other threads. It re-posts itself to the app
			// dispatcher and returns, so everything below runs on the UI thread.
			if (!app.Dispatcher.CheckAccess()){
				app.Dispatcher.BeginInvoke((Action)StopFreemiumLogoFunctionality);
				return;
			}

			// The watermark image is cleared only for subscription states other than None, NoSeat
			// and Expired; in those three states the current image is left as it is.
			if (app.m_login_result.subscriptionStatus != SubscriptionStatus.None
			    && app.m_login_result.subscriptionStatus != SubscriptionStatus.NoSeat
			    && app.m_login_result.subscriptionStatus != SubscriptionStatus.Expired){
				SetWatermarkImage("", (cboWatermarkLocation.SelectedItem as ComboBoxItem).Tag as string, sldWatermarkScale.Value);
			}

			this.Dispatcher.Invoke(
				()=>{
					if (mWatermarkEnableFreemiumTimer != null){
						mWatermarkEnableFreemiumTimer.Stop();
						// The label goes back to the localized "Preview" text only when a
						// countdown timer exists.
						btnWatermarkEnableFreemiumLabel.Text = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("Preview");
					}

					stkpnlFreemiumLogoInformation.Visibility = Visibility.Collapsed;
					btnWatermarkEnableFreemium.IsEnabled = true;
				});
			_tempCustomWatermark = false;
		}

		/// <summary>
		/// Starts a 30-second logo preview. It shows the saved logo, swaps the button for a
		/// countdown label and ticks the timer once per second until zero.
		/// </summary>
		private void btnWatermarkEnableFreemium_Click(object sender, RoutedEventArgs e){
			App app = Application.Current as App;
			app.PostMetric("ChromaCam cust logo enable freemium", null);
			// Raising the flag here lets sldWatermarkScale_ValueChanged reapply the logo while the
			// preview runs, even though btnWatermarkEnable is unchecked.
			_tempCustomWatermark = true;
			SetTierFeatures();
			// Without a logo file, a message is shown but the countdown still starts.
			if (File.Exists(mWatermarkPath)){
				SetWatermarkImage(mWatermarkPath, (cboWatermarkLocation.SelectedItem as ComboBoxItem).Tag as string, sldWatermarkScale.Value);
			} else{
				ChromaCamMessageBox.Show(
					"Logo file missing or deleted.", "",MessageBoxButton.OK, MessageBoxImage.None);
			}
		
			this.Dispatcher.Invoke(
				()=>{
					btnWatermarkEnableFreemium.Visibility = Visibility.Collapsed;
					btnWatermarkEnableFreemiumLabel.Visibility = Visibility.Visible;
					btnWatermarkEnableFreemiumLabel.Text = PREVIEW_INTERVAL_STRING;
				});
		
			// The closure captures time_left, so every tick reads and lowers the same value.
			TimeSpan time_left = TimeSpan.FromSeconds(30);
			// The timer is bound to Application.Current.Dispatcher, so Tick runs on the UI thread
			// and the Dispatcher.Invoke calls inside it run synchronously.
			mWatermarkEnableFreemiumTimer = new DispatcherTimer(new TimeSpan(0, 0, 1), DispatcherPriority.Normal, (a, b) =>{
				// The "%s" format prints the seconds part. The first tick, one second after Start,
				// shows "30 sec" and the last one shows "0 sec", so the preview lasts about 31
				// ticks.
				btnWatermarkEnableFreemiumLabel.Text = time_left.ToString("%s") + " sec";
				// Mirrors the label to the remote only every fifth second: 30, 25, 20, 15, 10, 5
				// and 0.
				if (time_left.Seconds % 5 == 0){
					remoteController.SendUpdateSettingMessage(SettingType.TemporarilyLogoButtonLabel, btnWatermarkEnableFreemiumLabel.Text);
				}
	
				// Unlike the stop path, this check does not exclude Expired, so expired accounts
				// also see the information panel during the preview.
				if (app.m_login_result.subscriptionStatus != SubscriptionStatus.None
				    && app.m_login_result.subscriptionStatus != SubscriptionStatus.NoSeat){
					this.Dispatcher.Invoke(
						()=>{
							stkpnlFreemiumLogoInformation.Visibility = Visibility.Visible;
						});
				}
	
				// At zero, the handler ends the preview, restores the button and clears the remote
				// label with an empty string.
				if (time_left == TimeSpan.Zero){
					mWatermarkEnableFreemiumTimer.Stop();
					app.PostMetric("ChromaCam cust logo disable freemium", null);
					_tempCustomWatermark = false;
					SetWatermarkImage("", (cboWatermarkLocation.SelectedItem as ComboBoxItem).Tag as string, sldWatermarkScale.Value);
	
					this.Dispatcher.Invoke(
						()=>{
							btnWatermarkEnableFreemium.Visibility = Visibility.Visible;
							btnWatermarkEnableFreemiumLabel.Visibility = Visibility.Collapsed;
							btnWatermarkEnableFreemiumLabel.Text = PREVIEW_INTERVAL_STRING;
							stkpnlFreemiumLogoInformation.Visibility = Visibility.Collapsed;
						});
	
					mWatermarkEnableFreemiumTimer = null;
					remoteController.SendUpdateSettingMessage(SettingType.TemporarilyLogoButtonLabel, string.Empty);
				}
	
				// The decrement comes after the zero check, so the final tick still sees exactly
				// zero.
				time_left = time_left.Add(TimeSpan.FromSeconds(-1));
			}, Application.Current.Dispatcher);
			mWatermarkEnableFreemiumTimer.Start();
		}

		/// <summary>
		/// Re-applies the logo at the new scale when the watermark is enabled or a temporary
		/// preview is running.
		/// </summary>
		private void sldWatermarkScale_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			Slider slider = sender as Slider;
			// The image is set through the App's control panel instance, not through this object;
			// if none is registered, no image update happens.
			ControlPanel control_panel = (Application.Current as App).getControlPanel();
			if ( control_panel != null ){
				if (btnWatermarkEnable.IsChecked.GetValueOrDefault() || _tempCustomWatermark){
					control_panel.SetWatermarkImage( mWatermarkImageUrl, (cboWatermarkLocation.SelectedItem as ComboBoxItem).Tag as string, slider.Value );
				}
			}

			// A null e marks a programmatic call, and in that case no LogoScale message is sent,
			// so values set from a remote update are not echoed back.
			if( e!= null ){
				remoteController?.SendUpdateSettingMessage( SettingType.LogoScale, null );
			}
		}

		/// <summary>
		/// Both Real ID sliders only trigger a redraw of the overlay through HandleRealIdOverlay.
		/// </summary>
		private void SldRealIdScale_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e){
			HandleRealIdOverlay();
		}

		private void SldRealIdTextScale_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e){
			HandleRealIdOverlay();
		}

		/// <summary>
		/// Sends the presenter settings to the client, saves offset and scale for the next session,
		/// then refreshes cropping based on whether a presentation is selected.
		/// </summary>
		public void SetPresenterMode(bool enable, double offset, double scale){
			ErrorHandledClientCall(() => client.SetPresenterMode(enable, offset, scale));
			Properties.Settings.Default.BackgroundPresenterOffset = offset;
			Properties.Settings.Default.BackgroundPresenterScale = scale;
			Properties.Settings.Default.Save();
			SetCropBackground(!IsSelectedPresentation);
		}

		/// <summary>
		/// Deletes a background theme after confirmation. Without premium content it opens the
		/// upgrade flow instead.
		/// </summary>
		private void ThemeDelete_Click(object sender, RoutedEventArgs e){
			if (!PremiumContentEnabled){
				(Application.Current as App).PostMetric("ChromaCam Upgrade Popup", null);
				btnGetFullVersion_Click(null, null);
				return;
			}

			ResourceManager resource_manager = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
			if (resource_manager == null)
			{
				return;
			}

			// The delete goes ahead only after a Yes and only while more than two themes exist;
			// otherwise nothing changes.
			if (ChromaCamMessageBox.Show(this, resource_manager.GetString("delete_slides_confirm"), "ChromaCam", MessageBoxButton.YesNo, MessageBoxImage.Question) == System.Windows.Forms.DialogResult.Yes && ThemesCollection.Count > 2){
				ThemeButton button = (sender as Button).DataContext as ThemeButton;
				int removeIndex = ThemesCollection.IndexOf(button);
				// The remote is told the index before removal, and only for real clicks (non-null
				// e).
				if( e != null ){
					remoteController.SendUpdateSettingMessage(SettingType.RemoveItemFromDefaultBackgrounds, removeIndex);
				}
				ThemesCollection.Remove(button);
				int newCurrIndex = Properties.Settings.Default.CurrentThemeIndex;
				if (CurrTheme == button){
					// Picks a replacement for the deleted current theme. For example, with 5
					// themes and index 4 current, the count drops to 4 and the new index is
					// Math.Min(3, 4) = 3.
					newCurrIndex = Math.Min(ThemesCollection.Count -1, removeIndex);
					// If the fallback lands on slot 2 and that slot's URL contains "add.png",
					// index 1 is used instead.
					if (newCurrIndex == 2 && ThemesCollection[2].URL.Contains("add.png"))
						newCurrIndex = 1;
					this.Dispatcher.Invoke(()=>{
						                       CurrTheme = ThemesCollection.ElementAt(newCurrIndex);
						                       CurrTheme.Selected = true;
					                       });
					ErrorHandledClientCall(() =>{
						                       bool status = false;
						                       // The theme's URL is sent to the client only when
						                       // the custom-background feature is enabled or the
						                       // checksum passes; otherwise an empty byte array is
						                       // sent.
						                       if (IsFeatureEnabled(PremiumFeatures.CUSTOM_BACKGROUND) || VerifyChecksum(CurrTheme.URL))
							                       status = client.SetBackgroundImage(Encoding.UTF8.GetBytes(CurrTheme.URL));
						                       else
							                       status = client.SetBackgroundImage(new byte[0]);

						                       if (!status)
						                       {
							                       ShowDisplayMessage(ImageStatus.ERROR_READ, "");
						                       }
					                       });
				} else if (removeIndex < Properties.Settings.Default.CurrentThemeIndex){
					newCurrIndex = Properties.Settings.Default.CurrentThemeIndex - 1;
				}
				Properties.Settings.Default.CurrentThemeIndex = newCurrIndex;
				Properties.Settings.Default.Save();
				// A theme URL is removed from DefaultThemes, or failing that from CustomThemes.
				// The file itself is deleted only for custom themes stored under
				// CUSTOM_THEMES_SUB_PATH.
				if (Properties.Settings.Default.DefaultThemes.Contains(button.URL)){
					Properties.Settings.Default.DefaultThemes.Remove(button.URL);
				} else if (Properties.Settings.Default.CustomThemes.Contains(button.URL)){
					Properties.Settings.Default.CustomThemes.Remove(button.URL);
					if (File.Exists(button.URL) && button.URL.Contains(CUSTOM_THEMES_SUB_PATH)){
						try{
							File.Delete(button.URL);
						} catch (Exception ex){
							mLogger.Log(psy.Severity.LOG_EXCEPTIONS,
							            "Failed to delete custome image to given path w/mess: " + ex.Message);
						}
					}
				}
				Properties.Settings.Default.Save();
			}
		}

		/// <summary>
		/// Selects a slide as the background and clears any video or avatar preview state first.
		/// </summary>
		private void PresentationSelect_Click(object sender, MouseButtonEventArgs e){
			ThemeButton curr = sender as ThemeButton;
			ShowLimitVideoPreview = ShowLimitAvatarPreview = IsVideoPlaying = IsSelectedVideo = false;
			CancelLoadYoutubeVideo();
			// Clicking the slide that is already selected skips selection and only posts the
			// metric.
			if (!curr.Selected){
				DeselectCurrent();
				Properties.Settings.Default.ActiveMode = "Slides";
				this.Dispatcher.Invoke(
					()=>{
						curr.Selected = true;
						if (CurrSlide != curr && CurrSlide != null)
							CurrSlide.Selected = false;
					});
				CurrSlide = curr;
				ErrorHandledClientCall(
					()=>{
						if (!client.SetBackgroundImage(Encoding.UTF8.GetBytes(curr.URL)))
						{
							ShowDisplayMessage(ImageStatus.ERROR_READ, "");
						}
					});
				Properties.Settings.Default.CurrentSlideIndex = PresentationCollection.IndexOf(curr);
				Properties.Settings.Default.Save();
				remoteController.SendUpdateSettingMessage(SettingType.SelectSlideIndex, Properties.Settings.Default.CurrentSlideIndex);
				// A null e means the slide was chosen in code, so its container is scrolled into
				// view.
				if (e == null){
					FrameworkElement container;
					if ((container = PresentationCollectionView.ItemContainerGenerator.ContainerFromItem(curr) as FrameworkElement) != null)
						container.BringIntoView();
				}
			}

			var curr_slide_index = Properties.Settings.Default.CurrentSlideIndex;
			// The metric reports a 1-based slide index: saved index 0 is sent as "1".
			Dictionary<string, string> param = new Dictionary<string, string>{{"slide_index", (curr_slide_index + 1).ToString()}};

			(Application.Current as App).PostMetric("ChromaCam bg slide", param);
		}

		/// <summary>
		/// Deletes a slide. A call with a ThemeButton as sender skips the confirmation dialog.
		/// </summary>
		private void PresentationDelete_Click(object sender, RoutedEventArgs e){
			var resource_manager = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
			if (resource_manager == null)
				return;

			System.Windows.Forms.DialogResult result = System.Windows.Forms.DialogResult.No;
			ThemeButton btn;
			if ((btn = sender as ThemeButton) != null){
				result = System.Windows.Forms.DialogResult.Yes;
				// Swaps in the item's DeleteButton as the sender, so the DataContext lookup below
				// works the same as for a real click.
				sender = btn.DeleteButton;
			} else{
				result = ChromaCamMessageBox.Show(this, resource_manager.GetString("delete_slides_confirm"), "ChromaCam", MessageBoxButton.YesNo, MessageBoxImage.Question);
			}

			if (result == System.Windows.Forms.DialogResult.Yes){
				ThemeButton button = (sender as Button).DataContext as ThemeButton;
				int removeIndex = PresentationCollection.IndexOf(button);
				// Unlike theme deletion, this remote message is sent whatever e is.
				remoteController.SendUpdateSettingMessage(SettingType.RemovePresentationItem, removeIndex);
				PresentationCollection.Remove(button);
				if (CurrSlide == button){
					// Math.Min gives -1 when the last slide is removed, and that case shows the
					// no-slide screen instead of selecting a neighbour.
					int newCurrIndex = Math.Min(PresentationCollection.Count -1, removeIndex);
					if (newCurrIndex == -1){
						CurrSlide = null;
						ShowNoSlideScreen();
						return;
					}
					this.Dispatcher.Invoke(()=>{
						                       CurrSlide = PresentationCollection.ElementAt(newCurrIndex);
						                       CurrSlide.Selected = true;
					                       });
					ErrorHandledClientCall(() =>{
						                       if (!client.SetBackgroundImage(Encoding.UTF8.GetBytes(CurrSlide.URL))){
							                       ShowDisplayMessage(ImageStatus.ERROR_READ, "");
						                       }
					                       });
				}

				if(File.Exists(button.URL)){
					try{
						File.Delete(button.URL);
					} catch (Exception ex){
						mLogger.Log(psy.Severity.LOG_EXCEPTIONS, "Failed to delete custome image to given path w/mess: " + ex.Message);
					}
				}
			}
		}

		/// <summary>
		/// Deletes a video and its siblings by thumbnail path. Every file in the thumbnail's folder
		/// whose name starts with the thumbnail's base name is removed. For example, "clip.jpg"
		/// gives the pattern "clip*", which also matches "clip.mp4".
		/// </summary>
		private void DeleteVideoFile(string thumbnailPath){
			if (string.IsNullOrEmpty(thumbnailPath))
				return;

			int ctr = 0;
			// Tries at most three times, 500 ms apart. Thread.Sleep blocks the calling thread,
			// which is the UI thread when this is called from VideoDelete_Click.
			while (ctr < 3){
				try{
					string directoryPath = Path.GetDirectoryName(thumbnailPath);
					string searchPattern = Path.GetFileNameWithoutExtension(thumbnailPath);

					var thumbDirectory = new DirectoryInfo(directoryPath);


					foreach (var file in thumbDirectory.GetFiles(searchPattern + "*"))
						File.Delete(file.FullName);
				} catch{
					ctr++;
					Thread.Sleep(500);
					continue;
				}
				// Reached only after a pass with no exception, so ctr stays below 3 on success.
				break;
			}

			// ctr equals 3 only after three failed passes.
			if (ctr == 3){
				mLogger.Log(psy.Severity.LOG_EXCEPTIONS, "Failed to delete video from thumbnail path: " + thumbnailPath);
			}
		}

		/// <summary>
		/// Deletes a custom video after confirmation. It updates both settings lists and moves
		/// playback to a neighbouring video.
		/// </summary>
		private void VideoDelete_Click(object sender, RoutedEventArgs e){
			ResourceManager resource_manager = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
			if (resource_manager == null)
				return;

			if(ChromaCamMessageBox.Show(this, resource_manager.GetString("delete_slides_confirm"), "ChromaCam", MessageBoxButton.YesNo, MessageBoxImage.Question) == System.Windows.Forms.DialogResult.Yes){
				ThemeButton button = (sender as Button).DataContext as ThemeButton;
				int removeIndex = VideosCollection.IndexOf(button);

				VideosCollection.Remove(button);
				// The thumbnail list is updated by value, but CustomVideos is updated by position,
				// which requires it to be ordered like VideosCollection.
				Properties.Settings.Default.CustomVideoThumbnails.Remove(button.URL);

				// The bounds check covers a button that was not found (index -1) and a
				// CustomVideos list shorter than the collection.
				if (removeIndex >= 0 && removeIndex < Properties.Settings.Default.CustomVideos.Count)
					Properties.Settings.Default.CustomVideos.RemoveAt(removeIndex);

				Properties.Settings.Default.Save();

				if (CurrVideo == button){
					int newCurrIndex = Math.Min(VideosCollection.Count - 1, removeIndex);
					// When no videos remain, the handler closes the video views, deletes the files
					// and falls back to ThemesCollection[4] before returning.
					if (newCurrIndex == -1){
						DeselectFilter();
						IsShowVideoCollection = VideoControllerVisible = IsShowVideoPreview = false;
						DeleteVideoFile(button.URL);
						ThemeSelect_Click(ThemesCollection[4], null);
						DeselectVideo();
						IsSelectedVideo = true;
						return;
					}
					CurrVideo = VideosCollection.ElementAt(newCurrIndex);
					CurrVideo.Selected = true;

					ErrorHandledClientCall(() => {
						// Resolves the playable file from the thumbnail URL, then loads it and
						// starts playback.
						string path = SearchVideoFromThumbnail(CurrVideo.URL);
						bool result = client.SetBackgroundVideo(Encoding.UTF8.GetBytes(path));
						VideoUri = path;
						client.SetVideoMode(true, VideoStatus.PLAY, 0, false);
						VideoThumbnailUri = CurrVideo.URL;
						// On a load failure the video mode is reset and an error is shown; on
						// success the play counter restarts from 0.
						if (!result){
							mVideoStatus = VideoStatus.NONE;
							SetVideoMode(false, mVideoStatus, 0, false);
							ShowDisplayMessage(ImageStatus.ERROR_READ, "");
						} else{
							mTimerCounter = 0;
							IsVideoPlaying = true;
							mTimer.Start();
						}
					});
				}
				if(VideosCollection.Count <= 0)
					IsShowVideoCollection = false;

				DeleteVideoFile(button.URL);
				ShowLimitTimeCounter = ShowLimitVideoPreview = false;
			}
		}

		/// <summary>
		/// Deletes an avatar after confirmation. Creator avatars can also be deleted from the
		/// cloud, and the active avatar moves to a valid neighbour.
		/// </summary>
		private async void AvatarDelete_Click(object sender, RoutedEventArgs e){
			ThemeButton deleteAvatar = (sender as Button).DataContext as ThemeButton;
			// Creator avatars can be deleted without premium content; any other avatar opens the
			// upgrade flow instead.
			if (!deleteAvatar.IsCreatorAvatar && !PremiumContentEnabled){
				(Application.Current as App).PostMetric("ChromaCam Upgrade Popup", null);
				btnGetFullVersion_Click(null, null);
				return;
			}

			ResourceManager resource_manager = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
			if (resource_manager == null)
			{
				return;
			}

			var result = ChromaCamMessageBox.Show(this, resource_manager.GetString("delete_slides_confirm"), "ChromaCam", MessageBoxButton.YesNo, MessageBoxImage.Question);
			bool isDeleteFromCloud = false;
			// Deletion needs a Yes and more than three avatars in the collection.
			if (result == System.Windows.Forms.DialogResult.Yes && AvatarsCollection.Count > 3){
				// A cloud delete is offered only for creator avatars that have a CloudId and are
				// not IMPORTED, and it needs a second confirmation.
				if (deleteAvatar.IsCreatorAvatar && !string.IsNullOrEmpty(deleteAvatar.CloudId) && deleteAvatar.CreatorStatus != CreatorAvatarStatus.IMPORTED){
					var res = ChromaCamMessageBox.Show(this, resource_manager.GetString("avatar_creator_delete_confirm"), "ChromaCam", MessageBoxButton.YesNo, MessageBoxImage.Question);
					if (res == System.Windows.Forms.DialogResult.Yes){
						AvatarCloudController.ErrorCode ret = AvatarCloudController.ErrorCode.UNKNOWN;
						string message = string.Empty;
						isDeleteFromCloud = true;
						if (IsNetworkAvailable()) {
							// The cloud call runs on a worker thread so the UI stays responsive.
							// Without a network it is recorded as NETWORK_ERROR and never sent.
							await Task.Run(() => { ret = avatarCloudController.DeleteAvatar(deleteAvatar.CloudId, out message); });
						} else {
							ret = AvatarCloudController.ErrorCode.NETWORK_ERROR;
						}
						if (ret != AvatarCloudController.ErrorCode.OK){
							var info = resource_manager.GetString("avatar_creator_fail_to_delete");
							if (ret == AvatarCloudController.ErrorCode.NETWORK_ERROR)
								info = resource_manager.GetString("network_disruption_msg");

							// A failed cloud delete does not stop the local removal below; it only
							// clears isDeleteFromCloud, which changes how the settings entry is
							// handled.
							isDeleteFromCloud = false;
							ChromaCamMessageBox.ShowUnique(info, "", MessageBoxButton.OK, MessageBoxImage.Error);
						}
						mLogger.Log(psy.Severity.LOG_SUMMARY, "Delete avatar model on cloud: " + message);
					}
				}
				int removeIndex = AvatarsCollection.IndexOf(deleteAvatar);
				AvatarsCollection.Remove(deleteAvatar);
				int newCurrIndex = Properties.Settings.Default.CurrentAvatarIndex;
				if (CurrAvatar == deleteAvatar){
					// The fallback starts at Math.Min(Count-1, removeIndex). Slot 2 holding the
					// "avt_add" entry resets it to 0, as does a failed ForceAvatarUnlock.
					newCurrIndex = Math.Min(AvatarsCollection.Count - 1, removeIndex);
					if (newCurrIndex == 2 && AvatarsCollection[2].URL.Contains("avt_add"))
						newCurrIndex = 0;

					if (!await ForceAvatarUnlock(AvatarsCollection[newCurrIndex])) {
						newCurrIndex = 0;
					}
				} else if (removeIndex < Properties.Settings.Default.CurrentAvatarIndex){
					newCurrIndex = Properties.Settings.Default.CurrentAvatarIndex - 1;
				}
				Properties.Settings.Default.CurrentAvatarIndex = newCurrIndex;
				Properties.Settings.Default.Save();

				// Creator entries are matched by model path and status; custom and default entries
				// are matched by file hash.
				CreatorAvatar creator_avatar = Properties.Settings.Default.CreatorAvatars.Find(x => x.ModelPath == deleteAvatar.URL && x.Status == deleteAvatar.CreatorStatus);
				CustomAvatar custom_avatar = Properties.Settings.Default.CustomAvatars.Find(x => x.FileHash == deleteAvatar.ModelHash);
				CustomAvatar default_avatar = Properties.Settings.Default.DefaultAvatars.Find(x => x.FileHash == deleteAvatar.ModelHash);

				// Only one list is changed, checked in this order: DefaultAvatars, then
				// CustomAvatars, then CreatorAvatars.
				if (default_avatar != null){
					Properties.Settings.Default.DefaultAvatars.Remove(default_avatar);
				} else if (custom_avatar != null){
					Properties.Settings.Default.CustomAvatars.Remove(custom_avatar);

					// Custom model and thumbnail files are deleted only when they live under
					// CUSTOM_AVATARS_SUB_PATH.
					if (File.Exists(deleteAvatar.URL) && deleteAvatar.URL.Contains(CUSTOM_AVATARS_SUB_PATH)){
						string avatar_image_path = GetAvatarThumbnailPath(deleteAvatar.URL);
						try{
							File.Delete(deleteAvatar.URL);
							if (File.Exists(avatar_image_path))
								File.Delete(avatar_image_path);
						} catch (Exception ex){
							mLogger.Log(psy.Severity.LOG_EXCEPTIONS, 
									"Failed to delete custome image to given path w/mess: " + ex.Message);
						}
					}
				} else if (creator_avatar != null){
					// A SYNCED avatar whose cloud copy was not deleted stays in the list, marked
					// REMOVED; any other creator entry is dropped.
					if (creator_avatar.Status == CreatorAvatarStatus.SYNCED && !isDeleteFromCloud) {
						creator_avatar.Status = CreatorAvatarStatus.REMOVED;
					} else {
						Properties.Settings.Default.CreatorAvatars.Remove(creator_avatar);
					}
					DeleteFile(deleteAvatar.URL);
					DeleteFile(GetAvatarThumbnailPath(deleteAvatar.URL));
					// Also removes the .glb sibling of the model path.
					DeleteFile(Path.ChangeExtension(deleteAvatar.URL, "glb"));

					// Imported avatars also have a .glb copy in _encryptedAvatarPath under the
					// same file name, and that copy is deleted too.
					if (creator_avatar.Status == CreatorAvatarStatus.IMPORTED) {
						string local_path = Path.Combine(_encryptedAvatarPath, Path.GetFileName(deleteAvatar.URL));
						DeleteFile(Path.ChangeExtension(local_path, "glb"));
					}
				}
				Properties.Settings.Default.Save();
			}
		}

		// Avatar download code
		public bool DownloadingAvatar
		{
			get { return _downloadingAvatar; }
			set
			{
				_downloadingAvatar = value;
				OnPropertyChanged("DownloadingAvatar");
			}
		}

		/// <summary>
		/// Progress setter. It also updates the on-screen text and the cancel button, because the
		/// named controls may not exist yet when it is called.
		/// </summary>
		public double AvatarDownloadPercentage
		{
			get { return _avatarDownloadPercentage; }
			set
			{
				_avatarDownloadPercentage = value;

				// At 100 or more the cancel button is disabled, and this setter never re-enables
				// it.
				if (_avatarDownloadPercentage >= 100)
				{
					if (btnCancelDownloadAvatar != null)
						btnCancelDownloadAvatar.IsEnabled = false;
				}

				if (tblAvatarDownloadPercentage != null)
				{
					// The value is cut to an integer for display, so 99.7 shows as "99 %".
					tblAvatarDownloadPercentage.Text = string.Format("{0} %", (int)value);
				}

				OnPropertyChanged("AvatarDownloadPercentage");
			}
		}

		/// <summary>
		/// Pauses a busy download while asking the user. Yes cancels the download; No resumes it
		/// and restores the button.
		/// </summary>
		private void btnCancelDownloadAvatar_Click(object sender, RoutedEventArgs e){
			if (DownloadingAvatar && avatarDownloadService != null && avatarDownloadService.IsBusy){
				try{
					avatarDownloadService.Pause();
					btnCancelDownloadAvatar.IsEnabled = false;

					var res = ChromaCamMessageBox.Show(this,
													new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("avatar_creator_cancel_download_confirm"), 
													"ChromaCam", 
													MessageBoxButton.YesNo, 
													MessageBoxImage.Warning);
					if (res == System.Windows.Forms.DialogResult.Yes){
						btnCancelDownloadAvatar.Text = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("canceling");
						if (avatarDownloadService != null)
							avatarDownloadService.CancelAsync();
					} else{
						avatarDownloadService.Resume();
						btnCancelDownloadAvatar.IsEnabled = true;
						btnCancelDownloadAvatar.Text = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("Cancel"); ;
					}
				} catch{

				}
			}
		}

		/// <summary>
		/// Builds a download service that uses the system proxy with the default credentials for
		/// both the proxy and the requests.
		/// </summary>
		private Downloader.DownloadService CreateDownloadService(){
			var proxy = WebRequest.GetSystemWebProxy();
			proxy.Credentials = CredentialCache.DefaultCredentials;
			Downloader.DownloadConfiguration _downloadOpt = new Downloader.DownloadConfiguration(){
				                                                                                       ParallelCount = 2, // Download parts at the same time
				                                                                                       ParallelDownload = true, // Download the file in parallel
				                                                                                       MaxTryAgainOnFailover = 3, // Number of attempts in case of download failure
				                                                                                       ClearPackageOnCompletionWithFailure = true, // if there is a failure in downloading, all downloaded fragments will be deleted.
				                                                                                       RequestConfiguration ={ 
					                                                                                                              // config and customize request headers
					                                                                                                              Accept = "*/*",
					                                                                                                              Headers = new WebHeaderCollection(),
					                                                                                                              KeepAlive = true,
					                                                                                                              ProtocolVersion = HttpVersion.Version11,
					                                                                                                              UseDefaultCredentials = true,
					                                                                                                              Proxy = proxy
				                                                                                                              }
			                                                                                       };
			return new Downloader.DownloadService(_downloadOpt);
		}

		private void Presentation_DoubleClick(object sender, MouseButtonEventArgs e){
			ShowSlidePreview(true);
		}

		/// <summary>
		/// No bounds check is made here: with no current slide, IndexOf returns -1, so Next asks
		/// for 0 and Previous asks for -2.
		/// </summary>
		private void NextSlide_Click(object sender, RoutedEventArgs e){
			SwitchToSlide(PresentationCollection.IndexOf(CurrSlide) + 1);
		}

		private void PreviousSlide_Click(object sender, RoutedEventArgs e){
			SwitchToSlide(PresentationCollection.IndexOf(CurrSlide) - 1);
		}

		/// <summary>
		/// Shows or hides the large slide preview. While it is open the tabs are disabled and the
		/// close, next and previous command bindings are active.
		/// </summary>
		private void ShowSlidePreview(bool show){
			if (show){
				this.Dispatcher.Invoke(()=>{
					grdSlidePreview.Visibility = Visibility.Visible;
					tcTabs.IsEnabled = false;
				});
				UpdateSlidePreview();
				// The bindings are added on every show and removed on hide, so show and hide calls
				// need to come in pairs.
				this.CommandBindings.Add(slidePreviewCommand_Close);
				this.CommandBindings.Add(slidePreviewCommand_Next);
				this.CommandBindings.Add(slidePreviewCommand_Prev);
				// The remote is told about the preview state in both directions; the ?. skips this
				// when no remote controller exists.
				remoteController?.SendUpdateSettingMessage( SettingType.ShowBigSlideView, true );
			} else{
				this.Dispatcher.Invoke(()=>{
					grdSlidePreview.Visibility = Visibility.Hidden;
					tcTabs.IsEnabled = true;
				});
				this.CommandBindings.Remove(slidePreviewCommand_Close);
				this.CommandBindings.Remove(slidePreviewCommand_Next);
				this.CommandBindings.Remove(slidePreviewCommand_Prev);
				remoteController?.SendUpdateSettingMessage( SettingType.ShowBigSlideView, false );
			}
		}
	}
}
