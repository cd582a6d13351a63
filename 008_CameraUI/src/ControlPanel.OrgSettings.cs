/*
 * Runs the control panel's background picker, the advanced segmentation settings and the
 * organization settings. Clicking a web search result sends that image to the client. Adding a
 * result downloads it on a background worker, then reselects the saved copy from ThemesCollection.
 * Scrolling to the bottom of the results loads the next page. Each advanced toggle stores a value
 * in Settings.Default, sends it to the client through ErrorHandledClientCall, and saves. The org
 * methods turn lock flags into Enable* properties, reset saved state for disabled features, and
 * download or reuse cached backgrounds and logos listed in Settings.Default.OrgThemes and
 * OrgLogos.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using CameraUI.Properties;
using ElroRia;
using psy;

namespace CameraUI
{
	public partial class ControlPanel : Window, INotifyPropertyChanged
	{
		/// <summary>
		/// Clears the video and preview-limit flags and sets isUnsplashSelecting while the change
		/// runs. Clicking a result that is already selected changes nothing else.
		/// </summary>
		private void UnsplashThemeSelect_Click(object sender, MouseButtonEventArgs e)
		{
			ThemeButton themeButton = sender as ThemeButton;
			this.IsSelectedVideo = (this.IsVideoPlaying = (this.ShowLimitVideoPreview = (this.ShowLimitAvatarPreview = false)));
			this.isUnsplashSelecting = true;
			this.CancelLoadYoutubeVideo();
			bool flag = false;
			if (!themeButton.Selected)
			{
				// While a video is active, forwarding video to the background is switched on. It
				// is switched off again inside the client call below, whether or not the image was
				// applied.
				if (this.GetVideoStatus() != VideoStatus.NONE)
				{
					flag = true;
					this.client.SetForwardVideoToBackground(flag);
				}
				this.DeselectCurrent();
				Settings.Default.ActiveMode = "Backgrounds";
				// Deselects any previous search result and the current local theme on the UI
				// thread, before the clicked button becomes CurrUnsplashTheme.
				base.Dispatcher.Invoke(delegate()
				{
					if (this.CurrUnsplashTheme != themeButton && this.CurrUnsplashTheme != null)
					{
						this.CurrUnsplashTheme.Selected = false;
					}
					if (this.CurrTheme != null)
					{
						this.CurrTheme.Selected = false;
					}
				});
				this.CurrUnsplashTheme = themeButton;
				if (this.CurrUnsplashTheme != null && this.CurrTheme != null && Path.GetFileName(this.CurrUnsplashTheme.URL) != Path.GetFileName(this.CurrTheme.URL))
				{
					base.Dispatcher.Invoke(delegate()
					{
						this.CurrTheme.Selected = false;
					});
				}
				this.ErrorHandledClientCall(delegate
				{
					// The URL goes to the client as UTF-8 bytes. A true result marks the button
					// selected, turns on presentation mode and saves the URL as LastThemePath. A
					// false result shows the read-error message instead.
					if (this.client.SetBackgroundImage(Encoding.UTF8.GetBytes(themeButton.URL)))
					{
						base.Dispatcher.Invoke(delegate()
						{
							themeButton.Selected = true;
						});
						this.ShowLimitVideoPreview = (this.ShowLimitAvatarPreview = false);
						this.IsBackgroundPresentationMode = true;
						Settings.Default.LastThemePath = themeButton.URL;
						Settings.Default.Save();
					}
					else
					{
						this.ShowDisplayMessage(ControlPanel.ImageStatus.ERROR_READ, "");
					}
					if (flag)
					{
						flag = false;
						this.client.SetForwardVideoToBackground(flag);
					}
					// When effects mode is on, the effect at CurrStreamingEffect is selected and
					// it sits after index 0 of the collection, its file is sent to the client
					// again after the background change.
					if (this.IsStreamingEffectsMode && this.CurrStreamingEffect != null && this.CurrStreamingEffect.Selected && this.StreamingEffectsCollection.IndexOf(this.CurrStreamingEffect) > 0)
					{
						this.client.SetAnimationUpdateFileName(this.CurrStreamingEffect.URL);
					}
				});
				// Reset once the client call has been issued, so the flag covers only the
				// selection work above.
				this.isUnsplashSelecting = false;
			}
		}

		/// <summary>
		/// The clicked button's DataContext holds the search result. The result is selected first,
		/// then downloaded on a cancellable worker. unsplashThemeBackgroundworkerList holds every
		/// worker still running, and the completion handler removes each one.
		/// </summary>
		private void UnsplashThemeAdd_Click(object sender, RoutedEventArgs e)
		{
			ThemeButton theme = (sender as System.Windows.Controls.Button).DataContext as ThemeButton;
			theme.Importing = true;
			// The theme itself is passed as sender because UnsplashThemeSelect_Click casts its
			// sender to ThemeButton. It never reads the event args, so null is passed for them.
			this.UnsplashThemeSelect_Click(theme, null);
			BackgroundWorker bgw = new BackgroundWorker();
			bgw.WorkerSupportsCancellation = true;
			if (this.unsplashThemeBackgroundworkerList == null)
			{
				this.unsplashThemeBackgroundworkerList = new List<BackgroundWorker>();
			}
			this.unsplashThemeBackgroundworkerList.Add(bgw);
			bgw.DoWork += delegate(object senderw, DoWorkEventArgs ew)
			{
				// Cancellation is checked only once, before the download starts. A cancel that
				// arrives during SetImageFromWeb is not seen here.
				if (bgw.CancellationPending)
				{
					ew.Cancel = true;
					this.IsShowUnspashNotice = false;
					this.mLogger.Log(Severity.Info, "UnsplashThemeAdd_Click cancel " + theme.UnsplashInfo.id);
					return;
				}
				// Downloads the full-size URL into the themes feature. On success the cloud is
				// told the image was used, if a cloud client exists. A failed download or a null
				// UnsplashInfo sets Cancel, and the completion handler then reports the failure.
				if (theme.UnsplashInfo != null && this.SetImageFromWeb(theme.UnsplashInfo.urls.full, theme.UnsplashInfo.id, null, ControlPanel.SupportFeature.THEMES))
				{
					App app = (Application.Current as App);
					if (app.m_nxCloud != null && theme.UnsplashInfo != null)
					{
						app.m_nxCloud.NotifyUnsplashImageUsed(theme.UnsplashInfo.id);
						return;
					}
				}
				else
				{
					ew.Cancel = true;
				}
			};
			bgw.RunWorkerCompleted += delegate(object obj, RunWorkerCompletedEventArgs ew)
			{
				// An exception or a cancel, including the early cancel check in DoWork, shows the
				// localized "download_fail" message box.
				if (ew.Error != null || ew.Cancelled)
				{
					ResourceManager rm = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
					ChromaCamMessageBox.Show(this, rm.GetString("download_fail"), "", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.None);
				}
				else
				{
					try
					{
						// Looks for the downloaded copy by file name without extension, so
						// "abc.jpg" matches a local "abc.png". First throws when nothing matches.
						// The empty catch swallows that, so no local theme is selected and no
						// metric is posted.
						ThemeButton selectedTheme = (from x in this.ThemesCollection
						where Path.GetFileNameWithoutExtension(x.URL) == Path.GetFileNameWithoutExtension(theme.URL)
						select x).First<ThemeButton>();
						if (selectedTheme != null)
						{
							this.ThemeSelect_Click(selectedTheme, null);
							(Application.Current as App).PostMetric("ChromaCam download unsplash", null);
						}
					}
					catch
					{
					}
					// The notice appears only when the setting allows it and the window is
					// visible.
					if (Settings.Default.ShowUnsplashNotice && this.IsVisible)
					{
						this.IsShowUnspashNotice = true;
					}
				}
				// Runs after both outcomes, so the importing flag always clears and the worker
				// always leaves the list.
				theme.Importing = false;
				this.unsplashThemeBackgroundworkerList.Remove(bgw);
			};
			bgw.RunWorkerAsync();
		}

		/// <summary>
		/// Loads more results when the view reaches the bottom. For example, with ScrollableHeight
		/// 800 and VerticalOffset 800, the page goes from 1 to 2 and is fetched with the same
		/// query. A zero offset or zero scrollable height never triggers a load, so an empty or
		/// unscrolled list stays quiet.
		/// </summary>
		private void UnsplashScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
		{
			ScrollViewer scrollView = (ScrollViewer)sender;
			if (scrollView.VerticalOffset != 0.0 && scrollView.ScrollableHeight != 0.0 && scrollView.VerticalOffset == scrollView.ScrollableHeight)
			{
				this._currentUnsplashPage++;
				this.GetUnsplashImage(this._currentUnsplashQueryStr, this._currentUnsplashPage);
			}
		}

		private void BackgroundsTabControl_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
		}

		/// <summary>
		/// True when the current search result is selected and either the search tab is active or
		/// no local theme is selected.
		/// </summary>
		private bool CurrentSelecteUnsplashTheme()
		{
			return this.CurrUnsplashTheme != null && this.CurrUnsplashTheme.Selected && (this.IsSelectedUnsplash || (this.CurrTheme != null && !this.CurrTheme.Selected));
		}

		private void btnAdvancedSettings_Click(object sender, RoutedEventArgs e)
		{
			this.puAdvanceSetting.IsOpen = true;
		}

		/// <summary>
		/// Sends the erode and size values from Settings.Default, not e.NewValue. Those settings
		/// must already hold the slider's value when this runs.
		/// </summary>
		private void BlurAlphaSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			this.ErrorHandledClientCall(delegate
			{
				this.client.SetBlurAlphaParameters(Settings.Default.BlurAlphaErode, Settings.Default.BlurAlphaSize);
			});
			Settings.Default.Save();
		}

		private void SkipFrameUpDown_Click(object sender, RoutedEventArgs e)
		{
			// The up button adds 1 and any other sender subtracts 1. The result is clamped to
			// 0..5, so 5 + 1 stays 5 and 0 − 1 stays 0.
			int change = (sender == this.btSkipFrameUp) ? 1 : -1;
			int newSkipFrame = Settings.Default.PsySegFrameSkip + change;
			newSkipFrame = Math.Min(5, Math.Max(0, newSkipFrame));
			Settings.Default.PsySegFrameSkip = newSkipFrame;
			this.ErrorHandledClientCall(delegate
			{
				this.client.SetPsySegFrameSkip(Settings.Default.PsySegFrameSkip);
			});
			Settings.Default.Save();
		}

		/// <summary>
		/// Works like a radio group: only the clicked button stays checked. If the sender is none
		/// of the three, all become unchecked and the else branch picks the high quality value.
		/// </summary>
		private void tbtPsySegQuality_Click(object sender, RoutedEventArgs e)
		{
			ToggleButton toggled = sender as ToggleButton;
			base.Dispatcher.Invoke(delegate()
			{
				this.tbtQualityLow.IsChecked = new bool?(this.tbtQualityLow == toggled);
				this.tbtQualityMid.IsChecked = new bool?(this.tbtQualityMid == toggled);
				this.tbtQualityHigh.IsChecked = new bool?(this.tbtQualityHigh == toggled);
			});
			if (this.tbtQualityLow.IsChecked.GetValueOrDefault())
			{
				Settings.Default.PsySegQuality = this._psySegQualityLow;
			}
			else if (this.tbtQualityMid.IsChecked.GetValueOrDefault())
			{
				Settings.Default.PsySegQuality = this._psySegQualityMid;
			}
			else
			{
				Settings.Default.PsySegQuality = this._psySegQualityHigh;
			}
			this.ErrorHandledClientCall(delegate
			{
				this.client.SetPsySegQuality(Settings.Default.PsySegQuality);
			});
			Settings.Default.Save();
		}

		/// <summary>
		/// Same radio pattern for resolution. A sender that is none of the four buttons unchecks
		/// them all, and the value falls through to auto.
		/// </summary>
		private void tbtPsySegRes_Click(object sender, RoutedEventArgs e)
		{
			ToggleButton toggled = sender as ToggleButton;
			base.Dispatcher.Invoke(delegate()
			{
				this.tbtResLow.IsChecked = new bool?(this.tbtResLow == toggled);
				this.tbtResMid.IsChecked = new bool?(this.tbtResMid == toggled);
				this.tbtResHigh.IsChecked = new bool?(this.tbtResHigh == toggled);
				this.tbtResAuto.IsChecked = new bool?(this.tbtResAuto == toggled);
			});
			if (this.tbtResLow.IsChecked.GetValueOrDefault())
			{
				Settings.Default.OverrideResolution = this._overrideResolution360;
			}
			else if (this.tbtResMid.IsChecked.GetValueOrDefault())
			{
				Settings.Default.OverrideResolution = this._overrideResolution480;
			}
			else if (this.tbtResHigh.IsChecked.GetValueOrDefault())
			{
				Settings.Default.OverrideResolution = this._overrideResolution720;
			}
			else
			{
				Settings.Default.OverrideResolution = this._overrideResolutionAuto;
			}
			this.ErrorHandledClientCall(delegate
			{
				this.client.SetOverrideResolution(Settings.Default.OverrideResolution);
			});
			Settings.Default.Save();
		}

		/// <summary>
		/// Reads a flag file under the roaming application data folder. The settings count as
		/// enabled only when the file is non-empty and its first byte is 49. A missing file returns
		/// false without logging. Any other read error is logged at Info and also returns false.
		/// </summary>
		private bool IsAdvancedSettingsEnabled()
		{
			string advancedSettingFilePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Milerel\\ChromaCam" + "\\ShowAdvancedSettings.txt";
			try
			{
				byte[] advancedSettingsBytes = null;
				advancedSettingsBytes = File.ReadAllBytes(advancedSettingFilePath);
				if (advancedSettingsBytes != null && advancedSettingsBytes.Length != 0 && advancedSettingsBytes[0] == 49)
				{
					return true;
				}
			}
			catch (FileNotFoundException)
			{
				return false;
			}
			catch (Exception ex)
			{
				this.mLogger.Log(Severity.Info, ex.Message);
			}
			return false;
		}

		/// <summary>
		/// When the settings are enabled, shows the button, syncs the toggles with the saved values
		/// and sends all four saved settings to the client. Otherwise it only collapses the button
		/// and sends nothing.
		/// </summary>
		private void InitAdvanceSetting()
		{
			if (this.IsAdvancedSettingsEnabled())
			{
				base.Dispatcher.Invoke(delegate()
				{
					this.btnAdvancedSettings.Visibility = Visibility.Visible;
				});
				// A saved value that matches none of the constants leaves every toggle in its
				// group unchecked.
				this.tbtResLow.IsChecked = new bool?(Settings.Default.OverrideResolution == this._overrideResolution360);
				this.tbtResMid.IsChecked = new bool?(Settings.Default.OverrideResolution == this._overrideResolution480);
				this.tbtResHigh.IsChecked = new bool?(Settings.Default.OverrideResolution == this._overrideResolution720);
				this.tbtResAuto.IsChecked = new bool?(Settings.Default.OverrideResolution == this._overrideResolutionAuto);
				this.tbtQualityLow.IsChecked = new bool?(Settings.Default.PsySegQuality == this._psySegQualityLow);
				this.tbtQualityMid.IsChecked = new bool?(Settings.Default.PsySegQuality == this._psySegQualityMid);
				this.tbtQualityHigh.IsChecked = new bool?(Settings.Default.PsySegQuality == this._psySegQualityHigh);
				this.ErrorHandledClientCall(delegate
				{
					this.client.SetBlurAlphaParameters(Settings.Default.BlurAlphaErode, Settings.Default.BlurAlphaSize);
					this.client.SetPsySegFrameSkip(Settings.Default.PsySegFrameSkip);
					this.client.SetPsySegQuality(Settings.Default.PsySegQuality);
					this.client.SetOverrideResolution(Settings.Default.OverrideResolution);
				});
				return;
			}
			base.Dispatcher.Invoke(delegate()
			{
				this.btnAdvancedSettings.Visibility = Visibility.Collapsed;
			});
		}

		/// <summary>
		/// A null orgSetting takes the Enable* values from local settings and allows local
		/// backgrounds. Otherwise each lock flag is inverted into its Enable* property, and the
		/// three login locks are copied into settings and saved.
		/// </summary>
		public void InitFeatures(RalbeRex.OrgSetting orgSetting)
		{
			if (orgSetting == null)
			{
				this.EnableSlide = Settings.Default.EnableSlide;
				this.EnableVideo = Settings.Default.EnableVideo;
				this.EnableAvatar = Settings.Default.EnableAvatar;
				this.EnableEffect = Settings.Default.EnableEffect;
				this.EnableFilter = Settings.Default.EnableFilter;
				this.EnableUnsplash = Settings.Default.EnableUnsplash;
				this.EnableSplashScreen = Settings.Default.EnableSplashScreen;
				this.IsAllowLocalBg = true;
				this.mLogger.Log(Severity.Info, "Init features from local settings");
			}
			else
			{
				this.EnableSlide = !orgSetting.LockSlide;
				this.EnableVideo = !orgSetting.LockVideoBackground;
				this.EnableAvatar = !orgSetting.LockAvatar;
				this.EnableEffect = !orgSetting.LockEffect;
				this.EnableFilter = !orgSetting.LockFilter;
				this.EnableUnsplash = !orgSetting.LockUnsplash;
				this.EnableSplashScreen = !orgSetting.LockSplashScreen;
				this.IsAllowLocalBg = orgSetting.AccessLocalImage;
				Settings.Default.LockAzureLogin = orgSetting.LockAzureLogin;
				Settings.Default.LockTwitchLogin = orgSetting.LockTwitchLogin;
				Settings.Default.LockGoogleLogin = orgSetting.LockGoogleLogin;
				Settings.Default.Save();
				this.mLogger.Log(Severity.Info, "Init features from cloud settings");
			}
			// Once the flags are final, the saved state of each disabled feature is reset so it is
			// not restored later, and any mode that used it falls back to "Backgrounds".
			if (!this.EnableEffect)
			{
				Settings.Default.CurrentStreamingEffectIndex = -1;
				Settings.Default.AnimationConfigFileURL = "";
				// For effects, the mode is reset only when IsSelectedEffectTab is set, whatever
				// ActiveMode holds.
				if (Settings.Default.IsSelectedEffectTab)
				{
					Settings.Default.ActiveMode = "Backgrounds";
					this.mLogger.Log(Severity.Info, "Reset effect mode to background");
				}
			}
			if (!this.EnableFilter)
			{
				Settings.Default.CurrentFilterIndex = -1;
				if (Settings.Default.ActiveMode == "Filters")
				{
					Settings.Default.ActiveMode = "Backgrounds";
				}
			}
			if (!this.EnableAvatar)
			{
				// Resets the avatar to index 0, using the first avatar's URL, or "avt_off.png"
				// when the collection is empty.
				Settings.Default.CurrentAvatarIndex = 0;
				if (this.AvatarsCollection.Count > 0)
				{
					Settings.Default.CurrentAvatarPath = this.AvatarsCollection[0].URL;
				}
				else
				{
					Settings.Default.CurrentAvatarPath = "avt_off.png";
				}
				Settings.Default.IsShowingAvatar = false;
			}
			if (!this.EnableVideo)
			{
				Settings.Default.VideoEnable = false;
				Settings.Default.CurrentVideoIndex = -1;
				Settings.Default.VideoUri = "";
				Settings.Default.VideoStatus = 0;
				Settings.Default.VideoPosition = 0.0;
			}
			if (!this.EnableSlide && Settings.Default.ActiveMode == "Slides")
			{
				Settings.Default.ActiveMode = "Backgrounds";
			}
			// Writes the final flags back, so a later call with a null orgSetting starts from
			// them.
			Settings.Default.EnableSlide = this.EnableSlide;
			Settings.Default.EnableVideo = this.EnableVideo;
			Settings.Default.EnableAvatar = this.EnableAvatar;
			Settings.Default.EnableEffect = this.EnableEffect;
			Settings.Default.EnableFilter = this.EnableFilter;
			Settings.Default.EnableUnsplash = this.EnableUnsplash;
			Settings.Default.EnableSplashScreen = this.EnableSplashScreen;
			Settings.Default.Save();
		}

		/// <summary>
		/// With lockBackground, clears the list, shows only the default background and selects it
		/// in Backgrounds mode. Otherwise it adds every org background. With AccessLocalImage they
		/// are inserted starting at index 5 of the existing list; without it the list is cleared
		/// and they start at 0.
		/// </summary>
		public void InitOrgThemesCollection(RalbeRex.OrgSetting orgSetting, bool lockBackground)
		{
			int insertIndex = 0;
			bool isSuccess = true;
			if (lockBackground)
			{
				this.EnableUnsplash = !orgSetting.LockUnsplash;
				this.EnableVideo = !orgSetting.LockVideoBackground;
				base.Dispatcher.Invoke(delegate()
				{
					this.ThemesCollection.Clear();
				}, DispatcherPriority.Normal);
				// Picks the background whose Id equals DefaultBackgroundIndex. If none matches, it
				// falls back to the first org background.
				IEnumerable<RalbeRex.OrgBackground> s = from x in orgSetting.OrgBackgrounds
				where x.Id == orgSetting.DefaultBackgroundIndex
				select x;
				RalbeRex.OrgBackground orgBg;
				if (s.Count<RalbeRex.OrgBackground>() != 0)
				{
					orgBg = s.First<RalbeRex.OrgBackground>();
				}
				else
				{
					orgBg = orgSetting.OrgBackgrounds[0];
				}
				// The cache name comes from the Id, so Id 7 always maps to "orgBackground_id7.png"
				// under _orgThemesPath.
				orgBg.Name = string.Format("orgBackground_id{0}.png", orgBg.Id);
				string bgPath = Path.Combine(this._orgThemesPath, orgBg.Name);
				// A cached file is reused only if it is both listed in OrgThemes and present on
				// disk. One that then fails to display is dropped from OrgThemes.
				if (Settings.Default.OrgThemes.Contains(bgPath) && File.Exists(bgPath))
				{
					base.Dispatcher.Invoke(delegate()
					{
						if (this.DisplayImagePreview(bgPath, false, insertIndex, this.ThemesCollection, ControlPanel.SupportFeature.THEMES, null) != ControlPanel.ImageStatus.OK)
						{
							Settings.Default.OrgThemes.Remove(bgPath);
							isSuccess = false;
						}
					}, DispatcherPriority.Normal);
				}
				else
				{
					// HTML-decodes the URL before downloading, so "&amp;" becomes "&".
					orgBg.URL = HttpUtility.HtmlDecode(orgBg.URL);
					if (this.GetImageFromWeb(orgBg.URL, bgPath))
					{
						base.Dispatcher.Invoke(delegate()
						{
							if (this.DisplayImagePreview(bgPath, false, insertIndex, this.ThemesCollection, ControlPanel.SupportFeature.THEMES, null) != ControlPanel.ImageStatus.OK)
							{
								isSuccess = false;
								// If the downloaded image will not display, the second default
								// theme is shown instead. That happens only if CUSTOM_BACKGROUND
								// is enabled or its checksum verifies. If it also fails, it is
								// removed from DefaultThemes.
								if (Settings.Default.DefaultThemes.Count > 1)
								{
									string bgPath2 = this.GetAbsolutePath(Settings.Default.DefaultThemes[1]);
									if (this.IsFeatureEnabled(ElroRia.PremiumFeatures.CUSTOM_BACKGROUND) || this.VerifyChecksum(bgPath2))
									{
										if (this.DisplayImagePreview(bgPath2, false, insertIndex, this.ThemesCollection, ControlPanel.SupportFeature.THEMES, null) != ControlPanel.ImageStatus.OK)
										{
											Settings.Default.DefaultThemes.RemoveAt(1);
											isSuccess = false;
											return;
										}
										isSuccess = true;
										return;
									}
								}
							}
							else
							{
								// A newly displayed download is added to the front of OrgThemes,
								// once, and saved, so the next call reuses the file.
								if (!Settings.Default.OrgThemes.Contains(bgPath))
								{
									Settings.Default.OrgThemes.Insert(0, bgPath);
									Settings.Default.Save();
								}
								isSuccess = true;
							}
						}, DispatcherPriority.Normal);
					}
					else
					{
						isSuccess = false;
					}
				}
				// Selects the background only on success and in Backgrounds mode. insertIndex is
				// still 0 in this branch.
				if (isSuccess && Settings.Default.ActiveMode == "Backgrounds")
				{
					base.Dispatcher.Invoke(delegate()
					{
						this.IsOrgThemes = true;
						this.ThemeSelect_Click(this.ThemesCollection[insertIndex], null);
					}, DispatcherPriority.Normal);
					return;
				}
			}
			else
			{
				if (orgSetting.AccessLocalImage)
				{
					insertIndex = 5;
				}
				else
				{
					this.EnableUnsplash = !orgSetting.LockUnsplash;
					this.EnableVideo = !orgSetting.LockVideoBackground;
					base.Dispatcher.Invoke(delegate()
					{
						this.ThemesCollection.Clear();
					}, DispatcherPriority.Normal);
					insertIndex = 0;
				}
				// isSuccess is reset for each background, and insertIndex advances only for
				// displayed ones. For example, starting at 0, if the second of three fails, the
				// first lands at 0 and the third at 1.
				for (int i = 0; i < orgSetting.OrgBackgrounds.Count; i++)
				{
					RalbeRex.OrgBackground orgBg2 = orgSetting.OrgBackgrounds[i];
					isSuccess = false;
					orgBg2.Name = string.Format("orgBackground_id{0}.png", orgBg2.Id);
					string bgPath = Path.Combine(this._orgThemesPath, orgBg2.Name);
					if (Settings.Default.OrgThemes.Contains(bgPath) && File.Exists(bgPath))
					{
						base.Dispatcher.Invoke(delegate()
						{
							if (this.DisplayImagePreview(bgPath, false, insertIndex, this.ThemesCollection, ControlPanel.SupportFeature.THEMES, null) != ControlPanel.ImageStatus.OK)
							{
								Settings.Default.OrgThemes.Remove(bgPath);
								return;
							}
							isSuccess = true;
						}, DispatcherPriority.Normal);
					}
					else
					{
						orgBg2.URL = HttpUtility.HtmlDecode(orgBg2.URL);
						if (this.GetImageFromWeb(orgBg2.URL, bgPath))
						{
							base.Dispatcher.Invoke(delegate()
							{
								if (this.DisplayImagePreview(bgPath, false, insertIndex, this.ThemesCollection, ControlPanel.SupportFeature.THEMES, null) == ControlPanel.ImageStatus.OK)
								{
									if (!Settings.Default.OrgThemes.Contains(bgPath))
									{
										Settings.Default.OrgThemes.Insert(0, bgPath);
										Settings.Default.Save();
									}
									isSuccess = true;
								}
							}, DispatcherPriority.Normal);
						}
						else
						{
							this.WriteLog("Error get org image from web: " + orgBg2.Name, Severity.Warn);
						}
					}
					if (isSuccess)
					{
						// The default background is selected at the position it was just inserted
						// at, before insertIndex moves on.
						if (orgBg2.Id == orgSetting.DefaultBackgroundIndex && Settings.Default.ActiveMode == "Backgrounds")
						{
							base.Dispatcher.Invoke(delegate()
							{
								this.ThemeSelect_Click(this.ThemesCollection[insertIndex], null);
							}, DispatcherPriority.Normal);
						}
						int num = insertIndex;
						insertIndex = num + 1;
					}
				}
			}
		}

		/// <summary>
		/// Caches the logo as "orgLogo_id{Id}.png". A file that is listed and present is reused. An
		/// unlisted file on disk is deleted first; if deletion throws, the download gets a "dup_"
		/// prefixed name instead. A successful download goes to the front of OrgLogos.
		/// </summary>
		public void InitOrgWatermark(RalbeRex.OrgLogo orgLogo, bool enableChangeLogo)
		{
			bool isSucceeded = false;
			orgLogo.Name = string.Format("orgLogo_id{0}.png", orgLogo.Id);
			string logoPath = Path.Combine(this._orgLogosPath, orgLogo.Name);
			if (Settings.Default.OrgLogos.Contains(logoPath) && File.Exists(logoPath))
			{
				isSucceeded = true;
			}
			else
			{
				if (File.Exists(logoPath))
				{
					try
					{
						File.Delete(logoPath);
					}
					catch
					{
						orgLogo.Name = string.Format("dup_{0}", orgLogo.Name);
						logoPath = Path.Combine(this._orgLogosPath, orgLogo.Name);
					}
				}
				orgLogo.URL = HttpUtility.HtmlDecode(orgLogo.URL);
				if (this.GetImageFromWeb(orgLogo.URL, logoPath))
				{
					isSucceeded = true;
					Settings.Default.OrgLogos.Insert(0, logoPath);
					Settings.Default.Save();
				}
				else
				{
					this.WriteLog("Error get org logo from web: " + orgLogo.Name, Severity.Warn);
				}
			}
			// On success, logo changes are locked unless enableChangeLogo is true. Zoom is clamped
			// to 0..10, so 12.5 becomes 10 and −1 becomes 0, and saved as the scale. An empty
			// Position keeps the current location, and then the watermark is opened.
			if (isSucceeded)
			{
				this.LockWatermark = !enableChangeLogo;
				base.Dispatcher.Invoke(delegate()
				{
					orgLogo.Zoom = Math.Max(Math.Min(orgLogo.Zoom, 10.0), 0.0);
					Settings.Default.WatermarkScale = orgLogo.Zoom;
					if (orgLogo.Position != "")
					{
						this.cboWatermarkLocation.SelectedItem = (Settings.Default.WatermarkLocation = orgLogo.Position);
					}
					Settings.Default.Save();
					this.WatermarkOpen(logoPath);
				}, DispatcherPriority.Normal);
			}
		}

		/// <summary>
		/// True for a local, non-org theme at index 0 or 1 whose URL contains "bg1.png" or
		/// "bg1_blur.png".
		/// </summary>
		private bool SelectedNoBackgroundTheme()
		{
			return this.CurrTheme != null && (this.currThemeIndex == 1 || this.currThemeIndex == 0) && !this.IsOrgThemes && (this.CurrTheme.URL.Contains("bg1.png") || this.CurrTheme.URL.Contains("bg1_blur.png"));
		}

		/// <summary>
		/// Blur counts as on when the selected local theme at index 0 is "bg1_blur.png". Failing
		/// that, it counts when the filter at index 0 is selected.
		/// </summary>
		private bool IsBlurBackground()
		{
			bool result;
			if (this.CurrTheme != null && this.currThemeIndex == 0 && !this.IsOrgThemes && this.CurrTheme.URL.Contains("bg1_blur.png") && this.CurrTheme.Selected)
			{
				result = true;
			}
			else
			{
				ThemeButton currFilter = this.CurrFilter;
				result = (currFilter != null && this.currFilterIndex == 0 && currFilter.Selected);
			}
			return result;
		}

		/// <summary>
		/// Needs only a non-null CurrSlide and a theme index above 0. The slide's Selected flag is
		/// not checked.
		/// </summary>
		private bool SelectedSlideTheme()
		{
			return this.CurrSlide != null && this.currThemeIndex > 0;
		}

		/// <summary>
		/// Returns the panel to the "My backgrounds" state. It deselects video, filter and effect,
		/// clears the search box and results, and turns Videos mode into Backgrounds. It then
		/// reselects the saved theme if that index is still inside ThemesCollection.
		/// </summary>
		private void ResetBackgroundLayout()
		{
			this.DeselectVideo();
			this.DeselectFilter();
			base.Dispatcher.Invoke(delegate()
			{
				if (this.tbxSearchBox != null)
				{
					this.tbxSearchBox.Clear();
				}
				if (this.CurrStreamingEffect != null)
				{
					this.CurrStreamingEffect.Selected = false;
				}
			});
			this.UnsplashThemesCollection.Clear();
			this.ShowUnsplashSearchResult = false;
			this.IsSelectedUnsplash = false;
			this.IsSelectedMyBackgrounds = true;
			this.YouTubeSearchBox = string.Empty;
			this.IsSelectedVideo = false;
			this.IsShowVideoPreview = false;
			this.IsStreamingEffectsMode = false;
			if (Settings.Default.ActiveMode == "Videos")
			{
				Settings.Default.ActiveMode = "Backgrounds";
			}
			if (Settings.Default.ActiveMode == "Backgrounds" && Settings.Default.CurrentThemeIndex < this.ThemesCollection.Count)
			{
				this.ThemeSelect_Click(this.ThemesCollection[Settings.Default.CurrentThemeIndex], null);
			}
		}

		/// <summary>
		/// Premium shows the normal watermark button and hides the freemium ones. If the freemium
		/// timer exists, it is stopped and the watermark is checked. Non-premium does the reverse
		/// for the buttons. Both paths reload slides, and the org-setting update message is sent
		/// last.
		/// </summary>
		public void ProvisioningUpgrade(bool isPremium)
		{
			App app = (Application.Current as App);
			this.ProductOffer = app.PRODUCT_OFFER;
			if (isPremium)
			{
				this.PremiumContentEnabled = true;
				this.ShowLimitVideoPreview = (this.ShowLimitAvatarPreview = false);
				if (this.mWatermarkEnableFreemiumTimer != null)
				{
					this.StopFreemiumLogoFunctionality();
					base.Dispatcher.Invoke(delegate()
					{
						this.btnWatermarkEnable.IsChecked = new bool?(true);
					});
				}
				base.Dispatcher.Invoke(delegate()
				{
					this.btnWatermarkEnable.Visibility = Visibility.Visible;
					this.btnWatermarkEnableFreemium.Visibility = Visibility.Collapsed;
					this.btnWatermarkEnableFreemiumLabel.Visibility = Visibility.Collapsed;
				});
				this.LoadSlides();
			}
			else
			{
				this.PremiumContentEnabled = false;
				base.Dispatcher.Invoke(delegate()
				{
					this.btnWatermarkEnable.Visibility = Visibility.Collapsed;
					this.btnWatermarkEnableFreemium.Visibility = Visibility.Visible;
					this.btnWatermarkEnableFreemiumLabel.Visibility = Visibility.Collapsed;
				});
				this.LoadSlides();
			}
			this.remoteController.SendUpdateSettingMessage(NetworkHandler.SettingHandler.SettingType.SETTING_TYPE_ORG_SETTING, null);
		}

		public bool IsCanPlayVideo()
		{
			// Reduces to: ENTIRE_VIDEO is enabled, or ShowLimitVideoPreview is false.
			return this.IsFeatureEnabled(ElroRia.PremiumFeatures.ENTIRE_VIDEO) || (!this.IsFeatureEnabled(ElroRia.PremiumFeatures.ENTIRE_VIDEO) && !this.ShowLimitVideoPreview);
		}

		/// <summary>
		/// Repeated values are ignored. NONE hides the video controller and any other status shows
		/// it. This property raises no change notification of its own; only VideoControllerVisible
		/// does.
		/// </summary>
		public VideoStatus mVideoStatus
		{
			get
			{
				return this._videoStatus;
			}
			set
			{
				if (value == this._videoStatus)
				{
					return;
				}
				this._videoStatus = value;
				if (this._videoStatus == VideoStatus.NONE)
				{
					this.VideoControllerVisible = false;
					return;
				}
				this.VideoControllerVisible = true;
			}
		}

		/// <summary>
		/// Raises the change notification only when the value actually changes, so bindings are not
		/// refreshed for repeats.
		/// </summary>
		public bool VideoControllerVisible
		{
			get
			{
				return this.mVideoControllerVisible;
			}
			set
			{
				if (value == this.mVideoControllerVisible)
				{
					return;
				}
				this.mVideoControllerVisible = value;
				this.OnPropertyChanged("VideoControllerVisible");
			}
		}

		public bool IsSelectedVideo
		{
			get
			{
				return this.mIsSelectedVideo;
			}
			set
			{
				if (value == this.mIsSelectedVideo)
				{
					return;
				}
				this.mIsSelectedVideo = value;
				this.OnPropertyChanged("IsSelectedVideo");
			}
		}

		public bool IsImportVideoSuccess
		{
			get
			{
				return this.mIsImportVideoSuccess;
			}
			set
			{
				if (value == this.mIsImportVideoSuccess)
				{
					return;
				}
				this.mIsImportVideoSuccess = value;
				this.OnPropertyChanged("IsImportVideoSuccess");
			}
		}
	}
}
