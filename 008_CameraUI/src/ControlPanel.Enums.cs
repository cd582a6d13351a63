/*
 * Holds the enums used by the ControlPanel window, plus a slider handler that notifies a remote
 * controller before applying segmentation quality, and a helper that stops the remote control host
 * and logs any failure. Several enums define alias members that share the value of an earlier
 * member.
 */
using NetworkHandler.SettingHandler;
using psy;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace CameraUI
{
    public partial class ControlPanel : Window, INotifyPropertyChanged
    {
        #region Properties & Members

        enum SetAvatarPasswordStatus
        {
            /// <summary>
            /// SUCCESS is an alias of OK, so both equal 0 and compare equal.
            /// </summary>
            OK, SUCCESS = OK,
            CANCEL,
            ENCRYPT_ERROR,
            NETWORK_ERROR,
            UNKNOWN_ERROR
        };

        public enum ReturnCode
        {
            NONE,
            ERROR,
            SUCCESS
        };
		
		public enum SupportFeature
		{
			THEMES,
			FILTERS,
			PRESENTATION,
			STREAMING_EFFECT,
			EFFECT_MOVEMENT,
			UNSPLASH,
			VIDEO,
			SPLASH_SCREEN,
			/// <summary>
			/// AI_IMAGE, AVATARS and ICONS take 8, 9 and 10, while BACKGROUNDS and CUSTOMBG equal
			/// THEMES (0), so they cannot be told apart from THEMES or used as separate switch
			/// cases.
			/// </summary>
			AI_IMAGE, AVATARS, ICONS, BACKGROUNDS = THEMES, CUSTOMBG = THEMES
		}

        public enum PsyAnimationPose
        {
            Sitting,
            Standing,
            Typing
        }

        public enum AvatarInstallState
        {
            None,
            Validating,
            NotInstalled,
            Installing,
            Installed
        }

        public enum AvatarValidationStateEnum
        {
            NotValidated,
            Valid,
            Invalid, Unknown
        }

        /// <summary>
        /// The values combine as bits: ERROR_GPU 6 is iGPU 2 | dGPU 4, and GPU_NOT_READY 96 is 32 |
        /// 64.
        /// </summary>
        private enum PsySegCode
        {
            PSYSEG_SUCCESS = 0,
            PSYSEG_ERROR_DEVICE_UNSUPPORTED = 1,
            PSYSEG_ERROR_iGPU = 2,
            PSYSEG_ERROR_dGPU = 4,
            PSYSEG_ERROR_GPU = 6,
            PSYSEG_OPENVINO_NOT_SUPPORTED = 8,
            PSYSEG_ERROR_NO_SYSTEM_CHECK = 16,
            PSYSEG_iGPU_NOT_READY = 32,
            PSYSEG_dGPU_NOT_READY = 64,
            PSYSEG_GPU_NOT_READY = 96,
            PSYSEG_IS_USING_CPU = 254,
            PSYSEG_MAX = 255
        }

        [TypeConverter(typeof(ImageStatusConverter))]
        private enum ImageStatus
        {
            /// <summary>
            /// OK, SUCCESS, Read and ImageLoaded are all 0, and ERROR_DNE continues from 1.
            /// </summary>
            OK, SUCCESS = OK, Read = OK, ImageLoaded = OK,
            ERROR_DNE,
            ERROR_OLD,
            ERROR_TYPE,
            ERROR_SIZE,
            ERROR_DISCONNECTED,
            ERROR_READ,
            WARNING_FLIP,
            ERROR_RESIZING,
            ERROR_AVATAR_TYPE,
            ERROR_AVATAR_IMPORT, ERROR_AVATAR_IMPORT_RESRTICTED,
            ERROR_UNKNOWN
        };

        /// <summary>
        /// These defaults apply when the delegate is invoked without those arguments; for example,
        /// insertIndex is 5 unless given.
        /// </summary>
        public delegate bool ImportImagesProc(string path, SupportFeature FeatureToImport = SupportFeature.THEMES,
            UnsplashResult.UnsplashItem unsplashItem = null, int insertIndex = 5);

        public enum ImportStatus
        {
            IDLE,
            STOP,
            PAUSE,
            RUNNING, FINISH
        }

        #endregion Properties & Members

        #region Methods

        private async void AnimationPosition_Changed(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // A null e means the handler was called from code, so the remote controller is only
            // told about the change for real slider events.
            if (e != null)
            {
                if (remoteController != null)
                    remoteController.SendUpdateSettingMessage(SettingType.SEGMENTATION_PERFORMANCE, null);
            }
            // The cast truncates the slider value, so 3.7 becomes quality 3.
            var value = (int)((Slider)sender).Value;
            await SegmentationQuality(value);
        }

        #endregion Methods

        private async Task StopRemoteHost()
        {
            // StopHost reports failure by returning the exception instead of throwing it; null
            // means the host stopped.
            var exception = await StopHost();
            if (exception != null)
            {
                mLogger?.Log(Severity.ERROR, $"Stop remote control host error: {exception.Message}");
            };
        }
    }
}
