/*
 * Exposes the control panel's bindable collections and current-selection properties, passes
 * preview frames to a Direct3D renderer, and handles window messages for restore, close and
 * registered hotkeys. Frame delivery shares state with the rest of the class.
 * `_frameWidth`/`_frameHeight` must already describe the incoming frame before `DisplayedImage` or
 * `DisplayedImageRawPtr` is assigned, because both setters compare them with
 * `_previewWidth`/`_previewHeight` to decide when the renderer's texture is resized. The selection
 * properties each guard their field with a separate lock, so a selection can be read from a non-UI
 * thread. `WndProc` turns system commands and hotkey IDs into calls on the app, the client and
 * settings.
 */
#region

using Downloader;
using Microsoft.Web.WebView2.Core;
using Microsoft.Win32;
using NetworkHandler;
using PsyLandmarksDisplayHelper;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO.Compression;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Resources;
using System.Security.Principal;
using System.ServiceModel.Channels;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using UeFeedback;
using UIResources;
using Xceed.Wpf.Toolkit;
using MessageBox = System.Windows.MessageBox;
using Application = System.Windows.Application;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using MessageBoxResult = System.Windows.MessageBoxResult;
using System.Windows.Controls.Primitives;
using psy;
using System.Net.Http;
using Timer = System.Timers.Timer;
using Size = System.Windows.Size;
using static CameraUI.Extensions;
using System.Management;
using System.Windows.Automation;
using RalbeRex;
using YoutubeExplode;
using YoutubeExplode.Playlists;
using YoutubeExplode.Videos.Streams;
using System.Web;
using System.Net.Http.Headers;
using System.Threading.Tasks.Sources;
using System.Windows.Markup;
using System.Xaml;
using System.Net.Cache;
using YoutubeExplode.Common;
using D3DRenderHelper;
using D3DRender;
using System.Windows.Media.Effects;
#endregion

namespace CameraUI
{
	/// <summary>
	/// Interaction logic for ControlPanel.xaml
	/// </summary>
	public partial class ControlPanel
	{
		public ObservableCollection<ColorItem> ColorList
		{
			get { return _colorList; }
			set { _colorList = value; }
		}

		public ObservableCollection<ThemeButton> ThemesCollection
		{
			get { return _themesCollection; }
			set { _themesCollection = value; }
		}

		public ObservableCollection<ThemeButton> SplashScreenCollection
		{
			get { return _splashScreenCollection; }
			set { _splashScreenCollection = value; }
		}

		public ObservableCollection<ThemeButton> AiImagesCollection
		{
			get { return _aiImagesCollection; }
			set { _aiImagesCollection = value; }
		}

		/// <summary>
		/// Unlike its neighbours, replacing this collection raises a change notification, so
		/// bindings follow a newly assigned instance and not only item changes in the old one.
		/// </summary>
		public ObservableCollection<ThemeButton> UnsplashThemesCollection
		{
			get { return _unsplashThemesCollection; }
			set { _unsplashThemesCollection = value; OnPropertyChanged("UnsplashThemesCollection"); }
		}

		public ObservableCollection<ThemeButton> PresentationCollection
		{
			get { return _presentationCollection; }
			set { _presentationCollection = value; }
		}

		public ObservableCollection<ThemeButton> StreamingEffectsCollection
		{
			get { return _streamingEffectsCollection; }
			set { _streamingEffectsCollection = value; }
		}

		public ObservableCollection<ThemeButton> EffectMovementCollection
		{
			get { return _effectMovementCollection; }
			set { _effectMovementCollection = value; }
		}

		public ObservableCollection<KeyValuePair<string, string>> EffectCategoryCollection
		{
			get { return _effectCategoryCollection; }
			set { _effectCategoryCollection = value; }
		}

		public ObservableCollection<KeyValuePair<string, string>> EffectWindDirectionCollection
		{
			get { return _effectWindDirectionCollection; }
			set { _effectWindDirectionCollection = value; }
		}

		public ObservableCollection<KeyValuePair<string, string>> EffectWindFrequencyCollection
		{
			get { return _effectWindFrequencyCollection; }
			set { _effectWindFrequencyCollection = value; }
		}

		public ObservableCollection<ThemeButton> FiltersCollection
		{
			get { return _filtersCollection; }
			set { _filtersCollection = value; }
		}

		public ObservableCollection<ThemeButton> AvatarsCollection
		{
			get { return _avatarsCollection; }
			set { _avatarsCollection = value; }
		}

		public ObservableCollection<ThemeButton> AnimationsCollection
		{
			get { return _animationsCollection; }
			set { _animationsCollection = value; }
		}
		
		public ObservableCollection<RealIdTextColorButton> RealIdTextColorList
		{
			get { return _realIdTextColorList; }
			set { _realIdTextColorList = value; }
		}
			

		/// <summary>
		/// Ignores any sender that is not a `ColorRadioButton`, stores the button's fill colour as
		/// its string form in settings, then lets `HandleRealIdOverlay` re-apply the overlay with
		/// that colour.
		/// </summary>
		private void btnRealIdTextColor_Click(object sender, RoutedEventArgs e)
		{
			if (!(sender is ColorRadioButton btn))
			{
				return;
			}

			Properties.Settings.Default.RealIdTextColorHex = btn.FillColor.ToString();
			HandleRealIdOverlay();
		}

		public bool IsHideSendingReport
		{
			get { return _IsHideSendingReport; }
			set { _IsHideSendingReport = value; OnPropertyChanged("IsHideSendingReport"); }
		}

		/// <summary>
		/// Each `Curr*` property has its own lock object, so reads and writes of one selection are
		/// serialized, but no lock spans two selections; code needing a consistent pair must
		/// coordinate itself.
		/// </summary>
		public ThemeButton CurrTheme
		{
			get { lock (currLock) { return _currTheme; } }
			set { lock (currLock) { _currTheme = value; } }
		}

		public ThemeButton CurrAiTheme
		{
			get { lock (currAiImageLock) { return _currAiTheme; } }
			set { lock (currAiImageLock) { _currAiTheme = value; } }
		}

		public ThemeButton CurrUnsplashTheme
		{
			get { lock (currUnsplashLock) { return _currUnsplashTheme; } }
			set { lock (currUnsplashLock) { _currUnsplashTheme = value; } }
		}

		public ThemeButton CurrFilter
		{
			get { lock (currFilterLock) { return _currFilter; } }
			set { lock (currFilterLock) { _currFilter = value; } }
		}

		public ThemeButton CurrAvatar
		{
			get { lock (currAvatarLock) { return _currAvatar; } }
			set { lock (currAvatarLock) { _currAvatar = value; } }
		}

		public ThemeButton CurrStreamingEffect
		{
			get { lock (currStreamingEffectLock) { return _currStreamingEffect; } }
			set { lock (currStreamingEffectLock) { _currStreamingEffect = value; } }
		}

		public ThemeButton PreviousStreamingEffect
		{
			get { lock (PreviousStreamingEffectLock) { return _previousStreamingEffect; } }
			set { lock (PreviousStreamingEffectLock) { _previousStreamingEffect = value; } }
		}

		public ThemeButton CurrMovementEffect
		{
			get { lock (currMovementEffectLock) { return _currMovementEffect; } }
			set
			{
				// A value already marked `Selected` returns at once, so re-picking the current
				// movement changes nothing; otherwise the previous movement is deselected before
				// the new one is stored and marked.
				lock (currMovementEffectLock)
				{
					if (value.Selected)
						return;
					if (_currMovementEffect != value && _currMovementEffect != null)
						_currMovementEffect.Selected = false;
					_currMovementEffect = value;
					_currMovementEffect.Selected = true;
					if (newEffect != null)
					{
					    // The movement name is the URL relative to the app base path without
					    // ".png". For example, base + "\effects\drift.png" becomes
					    // "effects\drift". `Replace` removes every ".png" occurrence, not only a
					    // trailing one.
					    string relativePath = value.URL.Replace(GetAbsolutePath("") + "\\", "");
                        newEffect.movement = relativePath.Replace(".png", "");
                        UpdateEffectAnimation();
					}
				}
			}
		}

		public ThemeButton CurrSlide
		{
			get { lock (currSlideLock) { return _currSlide; } }
			set { lock (currSlideLock) { _currSlide = value; } }
		}

		public ThemeButton CurrVideo
		{
			get { lock (currVideoLock) { return _currVideo; } }
			set { lock (currVideoLock) { _currVideo = value; } }
		}

		public ThemeButton CurrAnimation
		{
			get { lock (currAnimationLock) { return _currAnimation; } }
			set { lock (currAnimationLock) { _currAnimation = value; } }
		}

		public ThemeButton DefaultIdleAnimation
		{
			get { lock (defaultIdleAnimationLock) { return _defaultIdleAnimation; } }
			set { lock (defaultIdleAnimationLock) { _defaultIdleAnimation = value; } }
		}

		/// <summary>
		/// This setter notifies on every assignment, even with an unchanged value, whereas
		/// `OfflineLicenseNotificationMsg` below skips equal values.
		/// </summary>
		public string ErrorMsg
		{
			get { return _errorMsg; }
			set
			{
				_errorMsg = value;
				OnPropertyChanged("ErrorMsg");
			}
		}

		public string FilterName { get { return "Milerel ChromaCam"; } }

		public string OfflineLicenseNotificationMsg
		{
			get { return _offlineLicenseNotificationMsg; }
			set
			{
				if (value == _offlineLicenseNotificationMsg)
					return;
				_offlineLicenseNotificationMsg = value;
				OnPropertyChanged("OfflineLicenseNotificationMsg");
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// The handler is copied to a local first, so an unsubscribe on another thread between the
		/// null check and the call cannot leave a null delegate to invoke.
		/// </summary>
		protected virtual void OnPropertyChanged(string name)
		{
			var handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(name));
			}
		}

		/// <summary>
		/// This and the other `GetValue`/`SetValue` properties store their values in WPF dependency
		/// properties, so bindings see changes without `OnPropertyChanged`.
		/// </summary>
		public string VersionNumber
		{
			get { return (string)GetValue(VersionProperty); }
			set { SetValue(VersionProperty, value); }
		}

		public string BuildVersion
		{
			get { return (string)GetValue(BuildVersionProperty); }
			set { SetValue(BuildVersionProperty, value); }
		}

		public string Username
		{
			get { return (string)GetValue(UsernameProperty); }
			set { SetValue(UsernameProperty, value); }
		}

		public BitmapSource DisplayedImage
		{
			get
			{
				return _displayedImage;
			}
			// In Direct3D mode the image goes to the renderer and no binding notification is
			// raised; otherwise only `OnPropertyChanged` runs, for the XAML image binding.
			set
			{
				_displayedImage = value;
				if (_DXInit)
				{
					{
						// Syncs the preview size to the frame size once per change. For example,
						// frames moving from 640x480 to 1280x720 trigger one
						// `UpdateTextureSize(1280, 720)`, and later 1280x720 frames skip it.
						bool frameChanged = false;
						if (_previewWidth != _frameWidth || _previewHeight != _frameHeight)
						{
							frameChanged = true;
							_previewWidth = _frameWidth;
							_previewHeight = _frameHeight;
						}
						if (frameChanged && _d3Render != null)
						{
							_d3Render.UpdateTextureSize(_frameWidth, _frameHeight);
						}
					}

					// The image is handed over only when its `Width` and `Height`, truncated to
					// int, equal the current frame size, so a frame of another size is dropped.
					if (_displayedImage != null && _d3Render != null && (int)_displayedImage.Height == _frameHeight && (int)_displayedImage.Width == _frameWidth)
					{
						_d3Render.SetUserImage(_displayedImage);
					}
				}
				else
				{
					OnPropertyChanged("DisplayedImage");
				}
			}
		}

		/// <summary>
		/// This write-only path takes a raw buffer address. Unlike `DisplayedImage`, it has no
		/// Direct3D-mode check and no size check, so `_frameWidth`/`_frameHeight` must describe the
		/// buffer.
		/// </summary>
		public long DisplayedImageRawPtr
		{
			set
			{
				_displayedImageRawPtr = value;
				{
					bool frameChanged = false;
					if (_previewWidth != _frameWidth || _previewHeight != _frameHeight)
					{
						frameChanged = true;
						_previewWidth = _frameWidth;
						_previewHeight = _frameHeight;
					}
					if (frameChanged && _d3Render != null)
					{
						_d3Render.UpdateTextureSize(_frameWidth, _frameHeight);
					}
				}

				// A zero address is skipped, but the size sync above still runs for it.
				if (_displayedImageRawPtr != 0 && _d3Render != null)
				{
					_d3Render.SetUserImageRawPtr(_displayedImageRawPtr, _frameWidth, _frameHeight);
				}
			}
		}

		public BitmapSource SnapshotDisplayedImage
		{
			get
			{
				return _snapshotDisplayedImage;
			}
			set
			{
				_snapshotDisplayedImage = value;
				OnPropertyChanged("SnapshotDisplayedImage");
			}
		}

		public string CompanyWatermark
		{
			get { return (string)GetValue(CompanyWatermarkProperty); }
			set { SetValue(CompanyWatermarkProperty, value); }
		}

		/// <summary>
		/// Window message hook. Only the close command sets `handled`, so every other message still
		/// reaches default processing after this returns.
		/// </summary>
		private IntPtr WndProc(IntPtr hwnd, Int32 msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			if (msg == Constants.WM_SYSCOMMAND)
			{
				if (wParam == (IntPtr)Constants.SC_RESTORE)
				{
					// Restoring a hidden window shows this panel only while remote control is
					// connected or initializing. Otherwise the app loads the login panel instead,
					// and this window is taken off the taskbar.
					if (!this.IsVisible)
					{
						var app = Application.Current as App;

						if (IsRemoteControlConnectionAlive || IsRemoteControlInitializing)
						{
							Show();
						}
						else
						{
							app.LoadLoginPanel();
							ShowInTaskbar = false;
						}
					}
				}
				else if (wParam == (IntPtr)Constants.SC_CLOSE)
				{
					// Marking the close handled stops the default close; `CloseWindow` decides
					// what happens, and an open importing prompt makes the close command do
					// nothing.
					handled = true;

					if (showingImportingPrompt)
					{
						return IntPtr.Zero;
					}

					CloseWindow(null, null);

					// After a confirmed close, the named event is signalled so the systray process
					// can exit; any failure is only logged.
					if (confirmClose)
					{
						// Notify exit to monitor systray
						try
						{
							_hExitSystray = PreviewHandler.OpenEvent(
								Constants.EVENT_MODIFY_STATE,
								false,
								PSY_EXIT_SYSTRAY);

							// `OpenEvent` returns zero when no event with that name exists, for
							// example if the systray process is not running, so setting and
							// closing the handle are skipped.
							if (_hExitSystray != IntPtr.Zero)
							{
								PreviewHandler.SetEvent(_hExitSystray);
								PreviewHandler.CloseHandle(_hExitSystray);
							}
						}
						catch (Exception ex)
						{
							WriteLog(ex.Message, Severity.Error);
						}
					}
				}
			}
			else if (msg == Constants.WM_HOTKEY)
			{
				if (wParam.ToInt32() == AVATAR_DEBUG_LANDMARKS_VIRTUAL_KEY_INSTANCE)
				{
					if (IsIconic(hwnd) || !IsActive)
						return IntPtr.Zero;
					// The avatar debug actions require `currAvatarIndex` of 3 or more and a
					// selected current avatar; otherwise a localized "not running" message is
					// shown.
					if (currAvatarIndex >= 3 && CurrAvatar != null && CurrAvatar.Selected)
					{
						// An open, visible landmark window is only activated. A new one is created
						// when none exists or the previous one is hidden, passing
						// `client.SetAvatarSharedLandmarks` for it to call.
						if (landmarkTracking == null || !landmarkTracking.IsVisible)
						{
							landmarkTracking = new LandmarkTracking(AppMode.AppMode_Avatar, client.SetAvatarSharedLandmarks)
							{
								WindowStartupLocation = WindowStartupLocation.CenterScreen
							};
							landmarkTracking.Show();
						}
						else
						{
							landmarkTracking.Activate();
						}
					}
					else
					{
						// The string is loaded from the resource set named in the constructor, so
						// the message follows the UI culture.
						var resourceManager = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
						var msg_box_text = resourceManager.GetString("debug_avatar_not_running");
						ChromaCamMessageBox.Show(this, msg_box_text, "ChromaCam", MessageBoxButton.OK, MessageBoxImage.Information);
					}
				}
				else if (wParam.ToInt32() == AVATAR_DEBUG_BATCHMODE_VIRTUAL_KEY_INSTANCE)
				{
					if (IsIconic(hwnd) || !IsActive)
						return IntPtr.Zero;
					if (currAvatarIndex >= 3 && CurrAvatar != null && CurrAvatar.Selected)
					{
						client.SetAvatarServiceBatchMode();
					}
					else
					{
						var resourceManager = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
						var msg_box_text = resourceManager.GetString("debug_avatar_not_running");
						ChromaCamMessageBox.Show(this, msg_box_text, "ChromaCam", MessageBoxButton.OK, MessageBoxImage.Information);
					}
				}
				else if (wParam.ToInt32() == AVATAR_DEBUG_EDITORTRACKING_VIRTUAL_KEY_INSTANCE)
				{
					if (IsIconic(hwnd) || !IsActive)
						return IntPtr.Zero;
					if (currAvatarIndex >= 3 && CurrAvatar != null && CurrAvatar.Selected)
					{
						client.SetSendAvatarDataToEditor();
					}
					else
					{
						var resourceManager = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
						var msg_box_text = resourceManager.GetString("debug_avatar_not_running");
						ChromaCamMessageBox.Show(this, msg_box_text, "ChromaCam", MessageBoxButton.OK, MessageBoxImage.Information);
					}
				}
				else if (wParam.ToInt32() == RESET_VIRTUAL_KEY_INSTANCE)
				{
					if (IsIconic(hwnd) || !IsActive)
						return IntPtr.Zero;
					// Same foreground and active guard as above, then `Reset(true)`.
					Reset(true);
				}
				else if (wParam.ToInt32() == TURN_ON_OFF_BACKDROP_KEY_INSTANCE)
				{
					if (IsIconic(hwnd) || !IsActive)
						return IntPtr.Zero;

					// The backdrop flag is flipped and saved before the client call, so the new
					// preference persists even if `ErrorHandledClientCall` reports a failure.
					Properties.Settings.Default.IsShowEffectBackdrop = !Properties.Settings.Default.IsShowEffectBackdrop;
					Properties.Settings.Default.Save();

					ErrorHandledClientCall(() => client.SetShowColorBox(Properties.Settings.Default.IsShowEffectBackdrop));
				}
			}

			// Every path returns zero.
			return IntPtr.Zero;
		}

		/// <summary>
		/// False when no remote controller exists; otherwise it reflects that controller's own
		/// connection state.
		/// </summary>
		public bool IsRemoteControlConnectionAlive { get { return remoteController != null && remoteController.IsConnectionAlive; } }
	}
}
