/*
 * Holds the nested types and one method of ControlPanel: plain data holders for build info, video
 * details and system metrics, an HTTP handler that sends a preset consent cookie to youtube.com, a
 * bindable color choice, an enum-to-text converter, and the avatar animation tables.
 * AnimationStateTransitionAsync ties the tables together. It builds a pose route from two
 * AnimationDict entries, then sends each intermediate state and a camera position to the client.
 * It waits each state's Duration before moving on. It shares AnimationTransition_cts with whoever
 * cancels it, and it writes camera values into application settings that later calls read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Timers;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Threading.Tasks;
using System.Windows.Interop;
using System.Windows.Input;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Win32;
using Infralution.Localization.Wpf;
using psy;
using NetworkHandler.SettingHandler;
using System.Drawing;
using System.Drawing.Imaging;
using System.Net.Http;
using System.ServiceProcess;
using Microsoft.Web.WebView2.Wpf;
using System.Security.Cryptography.X509Certificates;
using RalbeRex;
using System.ComponentModel;
using System.Management;
using YoutubeExplode;
using YoutubeExplode.Videos.Streams;
using RestSharp;
using System.Web.UI;
using System.Windows.Controls.Primitives;
using Microsoft.Web.WebView2.Core;
using RalbeRexProxy;
using Newtonsoft.Json.Bson;

namespace CameraUI
{
    /// <summary>
    /// Interaction logic for ControlPanel.xaml
    /// </summary>
    public partial class ControlPanel : Window, INotifyPropertyChanged, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
	{
		/// <summary>
		/// Holds a version string and a checksum string together, with no logic; both fields start
		/// null.
		/// </summary>
		private class AvatarBuildInfo
		{
			public string version;

			public string checksum;
		}

		/// <summary>
		/// As a struct, a VideoStreamInfo is copied on assignment, so changing a copy leaves the
		/// original untouched.
		/// </summary>
		public struct VideoStreamInfo
		{
			public int Width { get; set; }

			public int Height { get; set; }

			public string Url { get; set; }
		}

		/// <summary>
		/// StreamInfo is a struct behind a property, so info.StreamInfo.Width = 640 does not
		/// compile; build a new VideoStreamInfo and assign the whole value. Views and UploadedTime
		/// are kept as text, not numbers or dates.
		/// </summary>
		public struct VideoInfo
		{
			public string ImageThumbnail { get; set; }

			public string Title { get; set; }

			public string Description { get; set; }

			public string Author { get; set; }

			public string Views { get; set; }

			public string UploadedTime { get; set; }

			public VideoStreamInfo StreamInfo { get; set; }
		}

		/// <summary>
		/// Turns on cookie handling and gives each handler a container seeded with a CONSENT cookie
		/// scoped to youtube.com and path "/". Any HttpClient built on it then sends that cookie
		/// with matching requests without further setup.
		/// </summary>
		private class YouTubeCookieConsentHandler : HttpClientHandler
		{
			public YouTubeCookieConsentHandler()
			{
				UseCookies = true;
				// A fresh container per instance means cookies set by responses stay with that
				// handler only and are not shared across handlers.
				CookieContainer = new CookieContainer();
				CookieContainer.Add(new Cookie("CONSENT", "YES+cb", "/", "youtube.com"));
			}
		}

		/// <summary>
		/// View-model for one color choice. Only Color raises PropertyChanged; IsSelected is a
		/// plain auto-property, so a bound control does not update when IsSelected changes after
		/// binding.
		/// </summary>
		public class RealIdTextColorButton : INotifyPropertyChanged
		{
			System.Windows.Media.Color _color;

			public System.Windows.Media.Color Color
			{
				get { return _color; }
				// The value is stored before the event fires, so listeners reading Color in their
				// handler see the new value; the event fires even when the same color is set
				// again.
				set { _color = value; OnPropertyChanged("Color"); }
			}

			public bool IsSelected { get; set; }

			public event PropertyChangedEventHandler PropertyChanged;

			protected void OnPropertyChanged(string name)
			{
				// Copying the delegate to a local means a handler removed on another thread
				// between the null check and the call cannot turn the call into a null
				// dereference.
				PropertyChangedEventHandler handler = PropertyChanged;
				if (handler != null)
				{
					handler(this, new PropertyChangedEventArgs(name));
				}
			}
		}

        /// <summary>
        /// Turns ImageStatus values into localized text, using the CameraUI.MidaVik
        /// resources from this assembly.
        /// </summary>
        private class ImageStatusConverter : ResourceEnumConverter
        {
            public ImageStatusConverter() : base(typeof(ImageStatus),
                new System.Resources.ResourceManager(
                    "CameraUI.MidaVik", Assembly.GetExecutingAssembly()))
            {

            }
        }

		/// <summary>
		/// Plain record of session, device and app details with no behavior; start_time and
		/// end_time are int, so they carry whole numbers only, and nothing here checks or fills the
		/// fields.
		/// </summary>
		private class SystemMetrics
		{
			public string session_id;

			public string uuid;

			public string email;

			public string calling_exe;

			public string camera;

			public int start_time;

			public int end_time;

			public string cpu;

			public string language;

			public string os;

			public string oem;

			public string oem_platform;

			public string app;

			public string version;
		}


        public static partial class PsyAnimation
        {
            //list of animations with duration in seconds
            public static readonly Dictionary<string, AnimationInfo> AnimationDict = new Dictionary<string, AnimationInfo>
			{
				{ "anim_off", new AnimationInfo { ResxId = "", Pose = PsyAnimationPose.Standing, Duration = TimeSpan.FromSeconds(2), Categories = new List<string>() }},
				{ "Mouse and Keyboard", new AnimationInfo { ResxId = "mouse_and_keyboard", Pose = PsyAnimationPose.Standing, Duration = TimeSpan.FromSeconds(2), Categories = new List<string>() }},
				{ "Cabbage Patch", new AnimationInfo { ResxId = "cabbage_patch", Pose = PsyAnimationPose.Standing, Duration = TimeSpan.FromSeconds(3.833), Categories = new List<string>(){ "animation_fun" }}},
				{ "Clapping", new AnimationInfo { ResxId = "clapping", Pose = PsyAnimationPose.Standing, Duration = TimeSpan.FromSeconds(1.167), Categories = new List<string>(){ "animation_standing" }}},
				{ "Explaining 1", new AnimationInfo { ResxId = "explaining_1", Pose = PsyAnimationPose.Standing, Duration = TimeSpan.FromSeconds(3.933), Categories = new List<string>(){ "animation_talking" }}},
				{ "Explaining 2", new AnimationInfo { ResxId = "explaining_2", Pose = PsyAnimationPose.Standing, Duration = TimeSpan.FromSeconds(5.167), Categories = new List<string>(){ "animation_talking" }}},
				{ "Explaining 3", new AnimationInfo { ResxId = "explaining_3", Pose = PsyAnimationPose.Standing, Duration = TimeSpan.FromSeconds(3.767), Categories = new List<string>(){ "animation_talking" }}},
				{ "Fishing", new AnimationInfo { ResxId = "fishing", Pose = PsyAnimationPose.Standing, Duration = TimeSpan.FromSeconds(8.767), Categories = new List<string>(){ "animation_fun" }}},
				{ "Fist Pump", new AnimationInfo { ResxId = "fist_pump", Pose = PsyAnimationPose.Standing, Duration = TimeSpan.FromSeconds(3.8), Categories = new List<string>(){ "animation_fun" }}},
				{ "Having A Meeting", new AnimationInfo { ResxId = "having_a_meeting", Pose = PsyAnimationPose.Sitting, Duration = TimeSpan.FromSeconds(46.667), Categories = new List<string>(){ "animation_sitting" }}},
				{ "Head Bang", new AnimationInfo { ResxId = "head_bang", Pose = PsyAnimationPose.Standing, Duration = TimeSpan.FromSeconds(1.9), Categories = new List<string>(){ "animation_standing" }}},
				{ "Head Nod Yes", new AnimationInfo { ResxId = "head_nod_yes", Pose = PsyAnimationPose.Standing, Duration = TimeSpan.FromSeconds(2.6), Categories = new List<string>(){ "animation_standing" }}},
				{ "Hip Hop Wave", new AnimationInfo { ResxId = "hip_hop_wave", Pose = PsyAnimationPose.Standing, Duration = TimeSpan.FromSeconds(5.2), Categories = new List<string>(){ "animation_fun" }}},
				{ "Listening To Music", new AnimationInfo { ResxId = "listening_to_music", Pose = PsyAnimationPose.Standing, Duration = TimeSpan.FromSeconds(4.467), Categories = new List<string>(){ "animation_standing" }}},
				{ "LOL", new AnimationInfo { ResxId = "lol", Pose = PsyAnimationPose.Standing, Duration = TimeSpan.FromSeconds(9.767), Categories = new List<string>(){ "animation_fun" }}},
				{ "Quick Formal Bow", new AnimationInfo { ResxId = "quick_formal_bow", Pose = PsyAnimationPose.Standing, Duration = TimeSpan.FromSeconds(2.733), Categories = new List<string>(){ "animation_standing" }}},
				{ "Raise Hand", new AnimationInfo { ResxId = "raise_hand", Pose = PsyAnimationPose.Standing, Duration = TimeSpan.FromSeconds(4.067), Categories = new List<string>(){ "animation_standing" }}},
				{ "Sit Down", new AnimationInfo { ResxId = "sit_down", Pose = PsyAnimationPose.Sitting, Duration = TimeSpan.FromSeconds(4.433), Categories = new List<string>(){ "animation_sitting" }}},
				{ "Sit To Stand", new AnimationInfo { ResxId = "sit_to_stand", Pose = PsyAnimationPose.Sitting, Duration = TimeSpan.FromSeconds(2.267), Categories = new List<string>(){ "animation_sitting" }}},
				{ "Sitting Clap", new AnimationInfo { ResxId = "sitting_clap", Pose = PsyAnimationPose.Sitting, Duration = TimeSpan.FromSeconds(6.5), Categories = new List<string>(){ "animation_sitting" }}},
				{ "Sitting Idle", new AnimationInfo { ResxId = "sitting_idle", Pose = PsyAnimationPose.Sitting, Duration = TimeSpan.FromSeconds(4.3), Categories = new List<string>(){ "animation_sitting" }}},
				{ "Stand Up", new AnimationInfo { ResxId = "stand_up", Pose = PsyAnimationPose.Sitting, Duration = TimeSpan.FromSeconds(4.833), Categories = new List<string>(){ "animation_sitting" }}},
				{ "Standing Clap", new AnimationInfo { ResxId = "standing_clap", Pose = PsyAnimationPose.Standing, Duration = TimeSpan.FromSeconds(4.433), Categories = new List<string>(){ "animation_sitting" }}},
				{ "Standing Greeting", new AnimationInfo { ResxId = "bye_bye", Pose = PsyAnimationPose.Standing, Duration = TimeSpan.FromSeconds(5.1), Categories = new List<string>(){ "animation_standing" }}},
				{ "Standing Idle 1", new AnimationInfo { ResxId = "standing_idle_1", Pose = PsyAnimationPose.Standing, Duration = TimeSpan.FromSeconds(2.5), Categories = new List<string>(){ "animation_idle" }}},
				{ "Standing Idle 2", new AnimationInfo { ResxId = "standing_idle_2", Pose = PsyAnimationPose.Standing, Duration = TimeSpan.FromSeconds(3), Categories = new List<string>(){ "animation_idle" }}},
				{ "Standing Idle 3", new AnimationInfo { ResxId = "standing_idle_3", Pose = PsyAnimationPose.Standing, Duration = TimeSpan.FromSeconds(6), Categories = new List<string>(){ "animation_idle" }}},
				{ "Telling Secrets", new AnimationInfo { ResxId = "telling_secrets", Pose = PsyAnimationPose.Standing, Duration = TimeSpan.FromSeconds(10.9), Categories = new List<string>(){ "animation_talking" }}},
				{ "Thinking", new AnimationInfo { ResxId = "thinking", Pose = PsyAnimationPose.Standing, Duration = TimeSpan.FromSeconds(4.233), Categories = new List<string>(){ "animation_standing" }}},
				{ "Thoughtful Head Nod", new AnimationInfo { ResxId = "thoughtful_head_nod", Pose = PsyAnimationPose.Standing, Duration = TimeSpan.FromSeconds(2.933), Categories = new List<string>(){ "animation_standing" }}},
				{ "Using Phone", new AnimationInfo { ResxId = "using_phone", Pose = PsyAnimationPose.Standing, Duration = TimeSpan.FromSeconds(37.233), Categories = new List<string>(){ "animation_talking" }}},
				{ "Using Tablet", new AnimationInfo { ResxId = "using_tablet", Pose = PsyAnimationPose.Standing, Duration = TimeSpan.FromSeconds(33.133), Categories = new List<string>(){ "animation_standing" }}},
				{ "Waiting Idle", new AnimationInfo { ResxId = "waiting_idle", Pose = PsyAnimationPose.Standing, Duration = TimeSpan.FromSeconds(2), Categories = new List<string>(){ "animation_idle" }}},
				{ "Waving", new AnimationInfo { ResxId = "waving", Pose = PsyAnimationPose.Standing, Duration = TimeSpan.FromSeconds(4.733), Categories = new List<string>(){ "animation_standing" }}}
			};

			/// <summary>
			/// Keyed by a from/to pose pair; each value lists AnimationDict names in the order they
			/// are meant to play. There is no entry for a same-pose pair or for leaving Typing.
			/// Each listed name is also a key of AnimationDict, which matters wherever a route
			/// state's Duration is looked up, as AnimationStateTransitionAsync does.
			/// </summary>
			private static readonly Dictionary<AnimationPoseTransition, List<string>> TransitionMapping = new Dictionary<AnimationPoseTransition, List<string>>
			{
				{ new AnimationPoseTransition(PsyAnimationPose.Standing, PsyAnimationPose.Sitting), new List<string> { "Sit Down"} },
				{ new AnimationPoseTransition(PsyAnimationPose.Standing, PsyAnimationPose.Typing), new List<string> { "Standing Idle 1" } },
				{ new AnimationPoseTransition(PsyAnimationPose.Sitting, PsyAnimationPose.Standing), new List<string> { "Sit To Stand" } },
				{ new AnimationPoseTransition(PsyAnimationPose.Sitting, PsyAnimationPose.Typing), new List<string> { "Sit To Stand", "Standing Idle 1" } },
			};

            /// <summary>
            /// One animation's metadata. ResxId names its resource text and is empty for anim_off.
            /// Pose is the pose the animation belongs to, and Duration is how long a route waits on
            /// it. Categories holds group tags and is empty for anim_off and Mouse and Keyboard.
            /// </summary>
            public class AnimationInfo
            {
                public string ResxId;
                public PsyAnimationPose Pose;
                public TimeSpan Duration;
                public List<string> Categories;
            }
        }

		//get transition path from [currentState] to [destState]...
		async Task AnimationStateTransitionAsync(string currentState, string destState)
		{
			//compute transition path from [currentState] to [destState]
			var route = PsyAnimation.GetTransitionStates(new AnimationPoseTransition( PsyAnimation.AnimationDict[currentState].Pose, PsyAnimation.AnimationDict[destState].Pose));
			// The lookups of currentState and destState above sit outside this try, so an unknown
			// name throws KeyNotFoundException without the debug log below.
			try
			{
				// A null route means nothing is played and the method completes at once.
				if (route != null)
                {
					foreach (var state in route)
					{
						// Only intermediate states are played: empty names and the start and end
						// names are skipped, so a route holding only those sends nothing. Example:
						// for a route of Sit To Stand then Standing Idle 1, the loop sends Sit To
						// Stand and waits 2.267 s, then sends Standing Idle 1 and waits 2.5 s,
						// about 4.8 s in all.
						if (state == "" || state == destState || state == currentState) continue;
						// This check runs before any setting changes, so a cancel issued during
						// the previous wait stops the loop before the next state is sent.
						AnimationTransition_cts.Token.ThrowIfCancellationRequested();

						if (Properties.Settings.Default.AutoAvatarHeightZoom)
						{
							// Z is reset first so that a state outside low_camY_collection does
							// not keep the Z of 5 left by an earlier low state.
							Properties.Settings.Default.AvatarCamZ = 0;
							// A state found in both collections gets the low values, because
							// low_camY_collection is tested first.
							if (low_camY_collection.Contains(state))
							{
								Properties.Settings.Default.AvatarCamZ = 5;
								Properties.Settings.Default.AvatarCamY = -10;
							}
							else if(lower_camY_collection.Contains(state))
							{
								// Only the height changes here; Z stays at the 0 set above.
								Properties.Settings.Default.AvatarCamY = -25;
							}
							else
							{
								// When AutoAvatarHeightZoom is off, none of these values change,
								// and the camera call below sends whatever is already stored in
								// settings.
								Properties.Settings.Default.AvatarCamY = -5;
							}
						}

						// The state name goes to the client as UTF-8 bytes. The camera position is
						// read back from settings, so it carries the values just chosen above, or
						// the stored ones when auto zoom is off.
						ErrorHandledClientCall(() =>
                        {
							// MAKE THE AVATAR CALL
							client.SetAnimationState(Encoding.UTF8.GetBytes(state));
							client.SetAvatarCameraPosition(
									Properties.Settings.Default.AvatarCamX,
									Properties.Settings.Default.AvatarCamY,
									Properties.Settings.Default.AvatarCamZ);
                        });
						// The wait comes from each state's Duration in AnimationDict, so every
						// route name must be a key there or this line throws. Task.Delay gets no
						// token, so a cancel only takes effect once the delay has ended.
						await Task.Delay(PsyAnimation.AnimationDict[state].Duration);
						// Rechecking after the wait stops the loop before the next state is sent
						// rather than after it.
						AnimationTransition_cts.Token.ThrowIfCancellationRequested();
					}
				}					
            }
            catch
            {
				// Every exception that reaches this point lands here, not only cancellation, and
				// all are logged at Debug with the same message.
				WriteLog("AnimationStateTransitionAsync is canceled", Severity.Debug);
				// A bare throw keeps the original exception and stack trace, so the caller still
				// sees the OperationCanceledException or whatever other error arrived.
				throw;
            }
		}
	}
}
