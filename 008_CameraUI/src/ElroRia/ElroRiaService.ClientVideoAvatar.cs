/*
 * Client-side stubs for a remote service that sets and reads video-restore state, background and
 * splash settings, avatar and lip-sync options, and snapshot and panel flags, all using the Thrift
 * library. Each remote call is split in two: a send_ method writes a Call message named after the
 * remote method, carrying seqid_ and an args struct, then flushes oprot_. A matching recv_ method
 * reads the reply from iprot_ and either throws a TApplicationException or reads the result
 * struct. Public wrappers for two-way calls run send_ then recv_ in that order, because both share
 * one input and one output protocol and replies are read in sequence. Wrappers for SetShowAvatar,
 * SetAvatarModel, SetAvatarCameraPosition, SetLipSyncMicrophoneIndex, SetBlendShapeIndex and the
 * four parameterless avatar setters only send, so they never wait for or read a reply.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace ElroRia {
	public partial class ElroRiaService {
		public partial class Client : Iface {
			/// <summary>
			/// Writes the message header, the args struct and the message end, in that order. The
			/// name string in the header must match the server's method name exactly, because the
			/// receiving side picks the handler by that name.
			/// </summary>
			public void send_SetRestoreVideoPosition(double videoposition)
			{
				oprot_.WriteMessageBegin(new TMessage("SetRestoreVideoPosition", TMessageType.Call, seqid_));
				SetRestoreVideoPosition_args args = new SetRestoreVideoPosition_args();
				args.Videoposition = videoposition;
				args.Write(oprot_);
				oprot_.WriteMessageEnd();
				// Flushing pushes any buffered bytes onto the wire. Without it the request could
				// stay in the transport buffer while the matching recv_ blocks waiting for a reply
				// that was never requested.
				oprot_.Transport.Flush();
			}

			/// <summary>
			/// Only valid right after send_SetRestoreVideoPosition on the same client. It consumes
			/// exactly one reply message, so calling it out of turn would read some other call's
			/// reply.
			/// </summary>
			public void recv_SetRestoreVideoPosition()
			{
				TMessage msg = iprot_.ReadMessageBegin();
				// An Exception-typed message carries a TApplicationException in place of the
				// normal result struct, so that struct is read instead.
				if (msg.Type == TMessageType.Exception) {
					TApplicationException x = TApplicationException.Read(iprot_);
					// The message end is read before throwing so the stream sits at a message
					// boundary and the next call's ReadMessageBegin starts cleanly.
					iprot_.ReadMessageEnd();
					throw x;
				}
				SetRestoreVideoPosition_result result = new SetRestoreVideoPosition_result();
				// The void result struct holds no return value, but it is still read to consume
				// its bytes from the stream.
				result.Read(iprot_);
				iprot_.ReadMessageEnd();
				return;
			}

			/// <summary>
			/// Synchronous round trip that blocks until the reply arrives. Any protocol, transport
			/// or server error surfaces as an exception rather than as a default value.
			/// </summary>
			public double GetRestoreVideoPosition()
			{
				send_GetRestoreVideoPosition();
				return recv_GetRestoreVideoPosition();
			}

			public void send_GetRestoreVideoPosition()
			{
				oprot_.WriteMessageBegin(new TMessage("GetRestoreVideoPosition", TMessageType.Call, seqid_));
				GetRestoreVideoPosition_args args = new GetRestoreVideoPosition_args();
				args.Write(oprot_);
				oprot_.WriteMessageEnd();
				oprot_.Transport.Flush();
			}

			public double recv_GetRestoreVideoPosition()
			{
				TMessage msg = iprot_.ReadMessageBegin();
				if (msg.Type == TMessageType.Exception) {
					TApplicationException x = TApplicationException.Read(iprot_);
					iprot_.ReadMessageEnd();
					throw x;
				}
				GetRestoreVideoPosition_result result = new GetRestoreVideoPosition_result();
				result.Read(iprot_);
				iprot_.ReadMessageEnd();
				// Presence is tracked apart from the value. A reply holding 0.0 has success set
				// and returns 0.0, while a reply with no success field falls through to the throw
				// below.
				if (result.__isset.success) {
					return result.Success;
				}
				// MissingResult means the reply was well formed but held no value, for example a
				// server handler that returned nothing. The message names the method to make the
				// failing call easy to identify.
				throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "GetRestoreVideoPosition failed: unknown result");
			}

			/// <summary>
			/// Two-way call that returns nothing but still waits for the server's reply, so
			/// server-side failures reach the caller as exceptions.
			/// </summary>
			public void SetRestoreVideoUri(string videouri)
			{
				send_SetRestoreVideoUri(videouri);
				recv_SetRestoreVideoUri();
			}

			public void send_SetRestoreVideoUri(string videouri)
			{
				oprot_.WriteMessageBegin(new TMessage("SetRestoreVideoUri", TMessageType.Call, seqid_));
				SetRestoreVideoUri_args args = new SetRestoreVideoUri_args();
				// The string is passed on exactly as given; the client does no check of its form
				// or content.
				args.Videouri = videouri;
				args.Write(oprot_);
				oprot_.WriteMessageEnd();
				oprot_.Transport.Flush();
			}

			public void recv_SetRestoreVideoUri()
			{
				TMessage msg = iprot_.ReadMessageBegin();
				if (msg.Type == TMessageType.Exception) {
					TApplicationException x = TApplicationException.Read(iprot_);
					iprot_.ReadMessageEnd();
					throw x;
				}
				SetRestoreVideoUri_result result = new SetRestoreVideoUri_result();
				result.Read(iprot_);
				iprot_.ReadMessageEnd();
				return;
			}

			/// <summary>
			/// Returns the server's string. An empty string with success set is a valid result,
			/// distinct from the MissingResult case.
			/// </summary>
			public string GetRestoreVideoUri()
			{
				send_GetRestoreVideoUri();
				return recv_GetRestoreVideoUri();
			}

			public void send_GetRestoreVideoUri()
			{
				oprot_.WriteMessageBegin(new TMessage("GetRestoreVideoUri", TMessageType.Call, seqid_));
				GetRestoreVideoUri_args args = new GetRestoreVideoUri_args();
				args.Write(oprot_);
				oprot_.WriteMessageEnd();
				oprot_.Transport.Flush();
			}

			public string recv_GetRestoreVideoUri()
			{
				TMessage msg = iprot_.ReadMessageBegin();
				if (msg.Type == TMessageType.Exception) {
					TApplicationException x = TApplicationException.Read(iprot_);
					iprot_.ReadMessageEnd();
					throw x;
				}
				GetRestoreVideoUri_result result = new GetRestoreVideoUri_result();
				result.Read(iprot_);
				iprot_.ReadMessageEnd();
				// For a string result, only the success flag decides between returning and
				// throwing, not whether the text is empty.
				if (result.__isset.success) {
					return result.Success;
				}
				throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "GetRestoreVideoUri failed: unknown result");
			}

			/// <summary>
			/// Same send-then-wait shape as the other setters. The call returns only after the
			/// reply has been read.
			/// </summary>
			public void SetRestoreVideoLimited(bool isvideolimited)
			{
				send_SetRestoreVideoLimited(isvideolimited);
				recv_SetRestoreVideoLimited();
			}

			public void send_SetRestoreVideoLimited(bool isvideolimited)
			{
				oprot_.WriteMessageBegin(new TMessage("SetRestoreVideoLimited", TMessageType.Call, seqid_));
				SetRestoreVideoLimited_args args = new SetRestoreVideoLimited_args();
				// The bool is copied into the args struct before Write, because Write serializes
				// whatever the struct holds at that moment.
				args.Isvideolimited = isvideolimited;
				args.Write(oprot_);
				oprot_.WriteMessageEnd();
				oprot_.Transport.Flush();
			}

			public void recv_SetRestoreVideoLimited()
			{
				TMessage msg = iprot_.ReadMessageBegin();
				if (msg.Type == TMessageType.Exception) {
					TApplicationException x = TApplicationException.Read(iprot_);
					iprot_.ReadMessageEnd();
					throw x;
				}
				SetRestoreVideoLimited_result result = new SetRestoreVideoLimited_result();
				result.Read(iprot_);
				iprot_.ReadMessageEnd();
				return;
			}

			/// <summary>
			/// Boolean getter following the same round trip as GetRestoreVideoPosition.
			/// </summary>
			public bool GetRestoreVideoLimited()
			{
				send_GetRestoreVideoLimited();
				return recv_GetRestoreVideoLimited();
			}

			public void send_GetRestoreVideoLimited()
			{
				oprot_.WriteMessageBegin(new TMessage("GetRestoreVideoLimited", TMessageType.Call, seqid_));
				GetRestoreVideoLimited_args args = new GetRestoreVideoLimited_args();
				args.Write(oprot_);
				oprot_.WriteMessageEnd();
				oprot_.Transport.Flush();
			}

			public bool recv_GetRestoreVideoLimited()
			{
				TMessage msg = iprot_.ReadMessageBegin();
				if (msg.Type == TMessageType.Exception) {
					TApplicationException x = TApplicationException.Read(iprot_);
					iprot_.ReadMessageEnd();
					throw x;
				}
				GetRestoreVideoLimited_result result = new GetRestoreVideoLimited_result();
				result.Read(iprot_);
				iprot_.ReadMessageEnd();
				// A false reply is still a result. If the server answers false, success is set and
				// false is returned, with no exception.
				if (result.__isset.success) {
					return result.Success;
				}
				throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "GetRestoreVideoLimited failed: unknown result");
			}

			/// <summary>
			/// Query with no arguments. The empty args struct is still written, so the server reads
			/// a well-formed argument block.
			/// </summary>
			public bool GetIsNeedRestoreVideoFromConfig()
			{
				send_GetIsNeedRestoreVideoFromConfig();
				return recv_GetIsNeedRestoreVideoFromConfig();
			}

			public void send_GetIsNeedRestoreVideoFromConfig()
			{
				oprot_.WriteMessageBegin(new TMessage("GetIsNeedRestoreVideoFromConfig", TMessageType.Call, seqid_));
				GetIsNeedRestoreVideoFromConfig_args args = new GetIsNeedRestoreVideoFromConfig_args();
				args.Write(oprot_);
				oprot_.WriteMessageEnd();
				oprot_.Transport.Flush();
			}

			public bool recv_GetIsNeedRestoreVideoFromConfig()
			{
				TMessage msg = iprot_.ReadMessageBegin();
				if (msg.Type == TMessageType.Exception) {
					TApplicationException x = TApplicationException.Read(iprot_);
					iprot_.ReadMessageEnd();
					throw x;
				}
				GetIsNeedRestoreVideoFromConfig_result result = new GetIsNeedRestoreVideoFromConfig_result();
				result.Read(iprot_);
				iprot_.ReadMessageEnd();
				if (result.__isset.success) {
					return result.Success;
				}
				throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "GetIsNeedRestoreVideoFromConfig failed: unknown result");
			}

			/// <summary>
			/// The int is sent unchanged, with no range check on this side. A negative or zero
			/// timerInit reaches the server as is.
			/// </summary>
			public void SetVideoBackgroundTimer(int timerInit)
			{
				send_SetVideoBackgroundTimer(timerInit);
				recv_SetVideoBackgroundTimer();
			}

			public void send_SetVideoBackgroundTimer(int timerInit)
			{
				oprot_.WriteMessageBegin(new TMessage("SetVideoBackgroundTimer", TMessageType.Call, seqid_));
				SetVideoBackgroundTimer_args args = new SetVideoBackgroundTimer_args();
				args.TimerInit = timerInit;
				args.Write(oprot_);
				oprot_.WriteMessageEnd();
				oprot_.Transport.Flush();
			}

			public void recv_SetVideoBackgroundTimer()
			{
				TMessage msg = iprot_.ReadMessageBegin();
				if (msg.Type == TMessageType.Exception) {
					TApplicationException x = TApplicationException.Read(iprot_);
					iprot_.ReadMessageEnd();
					throw x;
				}
				SetVideoBackgroundTimer_result result = new SetVideoBackgroundTimer_result();
				result.Read(iprot_);
				iprot_.ReadMessageEnd();
				return;
			}

			/// <summary>
			/// Two-way setter that pairs with GetReplaceInitBg below. Both use the same request and
			/// reply pattern.
			/// </summary>
			public void SetReplaceInitBg(bool isReplace)
			{
				send_SetReplaceInitBg(isReplace);
				recv_SetReplaceInitBg();
			}

			public void send_SetReplaceInitBg(bool isReplace)
			{
				oprot_.WriteMessageBegin(new TMessage("SetReplaceInitBg", TMessageType.Call, seqid_));
				SetReplaceInitBg_args args = new SetReplaceInitBg_args();
				args.IsReplace = isReplace;
				args.Write(oprot_);
				oprot_.WriteMessageEnd();
				oprot_.Transport.Flush();
			}

			public void recv_SetReplaceInitBg()
			{
				TMessage msg = iprot_.ReadMessageBegin();
				if (msg.Type == TMessageType.Exception) {
					TApplicationException x = TApplicationException.Read(iprot_);
					iprot_.ReadMessageEnd();
					throw x;
				}
				SetReplaceInitBg_result result = new SetReplaceInitBg_result();
				result.Read(iprot_);
				iprot_.ReadMessageEnd();
				return;
			}

			/// <summary>
			/// Returns the flag as the server reports it. No value is cached on the client, so
			/// every call is a full round trip.
			/// </summary>
			public bool GetReplaceInitBg()
			{
				send_GetReplaceInitBg();
				return recv_GetReplaceInitBg();
			}

			public void send_GetReplaceInitBg()
			{
				oprot_.WriteMessageBegin(new TMessage("GetReplaceInitBg", TMessageType.Call, seqid_));
				GetReplaceInitBg_args args = new GetReplaceInitBg_args();
				args.Write(oprot_);
				oprot_.WriteMessageEnd();
				oprot_.Transport.Flush();
			}

			public bool recv_GetReplaceInitBg()
			{
				TMessage msg = iprot_.ReadMessageBegin();
				if (msg.Type == TMessageType.Exception) {
					TApplicationException x = TApplicationException.Read(iprot_);
					iprot_.ReadMessageEnd();
					throw x;
				}
				GetReplaceInitBg_result result = new GetReplaceInitBg_result();
				result.Read(iprot_);
				iprot_.ReadMessageEnd();
				if (result.__isset.success) {
					return result.Success;
				}
				throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "GetReplaceInitBg failed: unknown result");
			}

			/// <summary>
			/// The path is sent verbatim, with no check on this side that it exists or is well
			/// formed.
			/// </summary>
			public void SetSplashScreenPath(string path)
			{
				send_SetSplashScreenPath(path);
				recv_SetSplashScreenPath();
			}

			public void send_SetSplashScreenPath(string path)
			{
				oprot_.WriteMessageBegin(new TMessage("SetSplashScreenPath", TMessageType.Call, seqid_));
				SetSplashScreenPath_args args = new SetSplashScreenPath_args();
				args.Path = path;
				args.Write(oprot_);
				oprot_.WriteMessageEnd();
				oprot_.Transport.Flush();
			}

			public void recv_SetSplashScreenPath()
			{
				TMessage msg = iprot_.ReadMessageBegin();
				if (msg.Type == TMessageType.Exception) {
					TApplicationException x = TApplicationException.Read(iprot_);
					iprot_.ReadMessageEnd();
					throw x;
				}
				SetSplashScreenPath_result result = new SetSplashScreenPath_result();
				result.Read(iprot_);
				iprot_.ReadMessageEnd();
				return;
			}

			/// <summary>
			/// One-way call that has no recv_ step. It returns as soon as the request is flushed,
			/// so the caller gets no confirmation and no server-side error.
			/// </summary>
			public void SetShowAvatar(bool showAvatar)
			{
				send_SetShowAvatar(showAvatar);
			}

			public void send_SetShowAvatar(bool showAvatar)
			{
				oprot_.WriteMessageBegin(new TMessage("SetShowAvatar", TMessageType.Call, seqid_));
				SetShowAvatar_args args = new SetShowAvatar_args();
				args.ShowAvatar = showAvatar;
				args.Write(oprot_);
				oprot_.WriteMessageEnd();
				oprot_.Transport.Flush();
			}

			/// <summary>
			/// One-way like SetShowAvatar: the avatar path is only written and flushed, and no
			/// reply is read.
			/// </summary>
			public void SetAvatarModel(string avatarPath)
			{
				send_SetAvatarModel(avatarPath);
			}

			public void send_SetAvatarModel(string avatarPath)
			{
				oprot_.WriteMessageBegin(new TMessage("SetAvatarModel", TMessageType.Call, seqid_));
				SetAvatarModel_args args = new SetAvatarModel_args();
				args.AvatarPath = avatarPath;
				args.Write(oprot_);
				oprot_.WriteMessageEnd();
				oprot_.Transport.Flush();
			}

			/// <summary>
			/// One-way call. The three coordinates are sent in x, y, z order into the X, Y and Z
			/// fields, and the client does not read any reply.
			/// </summary>
			public void SetAvatarCameraPosition(double x, double y, double z)
			{
				send_SetAvatarCameraPosition(x, y, z);
			}

			public void send_SetAvatarCameraPosition(double x, double y, double z)
			{
				oprot_.WriteMessageBegin(new TMessage("SetAvatarCameraPosition", TMessageType.Call, seqid_));
				SetAvatarCameraPosition_args args = new SetAvatarCameraPosition_args();
				args.X = x;
				args.Y = y;
				args.Z = z;
				args.Write(oprot_);
				oprot_.WriteMessageEnd();
				oprot_.Transport.Flush();
			}

			/// <summary>
			/// One-way call. The index is not checked against GetAvailableLipSyncMicrophones on
			/// this side, so an out-of-range value is sent unchanged.
			/// </summary>
			public void SetLipSyncMicrophoneIndex(int micIndex)
			{
				send_SetLipSyncMicrophoneIndex(micIndex);
			}

			public void send_SetLipSyncMicrophoneIndex(int micIndex)
			{
				oprot_.WriteMessageBegin(new TMessage("SetLipSyncMicrophoneIndex", TMessageType.Call, seqid_));
				SetLipSyncMicrophoneIndex_args args = new SetLipSyncMicrophoneIndex_args();
				args.MicIndex = micIndex;
				args.Write(oprot_);
				oprot_.WriteMessageEnd();
				oprot_.Transport.Flush();
			}

			/// <summary>
			/// One-way call with no bounds check on the client. The value goes straight into the
			/// args struct.
			/// </summary>
			public void SetBlendShapeIndex(int blendShapeIndex)
			{
				send_SetBlendShapeIndex(blendShapeIndex);
			}

			public void send_SetBlendShapeIndex(int blendShapeIndex)
			{
				oprot_.WriteMessageBegin(new TMessage("SetBlendShapeIndex", TMessageType.Call, seqid_));
				SetBlendShapeIndex_args args = new SetBlendShapeIndex_args();
				args.BlendShapeIndex = blendShapeIndex;
				args.Write(oprot_);
				oprot_.WriteMessageEnd();
				oprot_.Transport.Flush();
			}

			/// <summary>
			/// Round trip that returns the list read from the reply. An empty list with success set
			/// is returned as is rather than treated as missing.
			/// </summary>
			public List<string> GetAvailableLipSyncMicrophones()
			{
				send_GetAvailableLipSyncMicrophones();
				return recv_GetAvailableLipSyncMicrophones();
			}

			public void send_GetAvailableLipSyncMicrophones()
			{
				oprot_.WriteMessageBegin(new TMessage("GetAvailableLipSyncMicrophones", TMessageType.Call, seqid_));
				// The request carries no fields, but the args struct is still written to frame the
				// call.
				GetAvailableLipSyncMicrophones_args args = new GetAvailableLipSyncMicrophones_args();
				args.Write(oprot_);
				oprot_.WriteMessageEnd();
				oprot_.Transport.Flush();
			}

			public List<string> recv_GetAvailableLipSyncMicrophones()
			{
				TMessage msg = iprot_.ReadMessageBegin();
				if (msg.Type == TMessageType.Exception) {
					TApplicationException x = TApplicationException.Read(iprot_);
					iprot_.ReadMessageEnd();
					throw x;
				}
				GetAvailableLipSyncMicrophones_result result = new GetAvailableLipSyncMicrophones_result();
				result.Read(iprot_);
				iprot_.ReadMessageEnd();
				if (result.__isset.success) {
					return result.Success;
				}
				throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "GetAvailableLipSyncMicrophones failed: unknown result");
			}

			/// <summary>
			/// Boolean round trip. A false reply is returned, not thrown.
			/// </summary>
			public bool GetHasVideoClient()
			{
				send_GetHasVideoClient();
				return recv_GetHasVideoClient();
			}

			public void send_GetHasVideoClient()
			{
				oprot_.WriteMessageBegin(new TMessage("GetHasVideoClient", TMessageType.Call, seqid_));
				GetHasVideoClient_args args = new GetHasVideoClient_args();
				args.Write(oprot_);
				oprot_.WriteMessageEnd();
				oprot_.Transport.Flush();
			}

			public bool recv_GetHasVideoClient()
			{
				TMessage msg = iprot_.ReadMessageBegin();
				if (msg.Type == TMessageType.Exception) {
					TApplicationException x = TApplicationException.Read(iprot_);
					iprot_.ReadMessageEnd();
					throw x;
				}
				GetHasVideoClient_result result = new GetHasVideoClient_result();
				result.Read(iprot_);
				iprot_.ReadMessageEnd();
				if (result.__isset.success) {
					return result.Success;
				}
				throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "GetHasVideoClient failed: unknown result");
			}

			/// <summary>
			/// One-way call with no arguments. Only the method name and an empty args struct go on
			/// the wire, and no reply is read.
			/// </summary>
			public void SetAvatarCalibrateTrigger()
			{
				send_SetAvatarCalibrateTrigger();
			}

			public void send_SetAvatarCalibrateTrigger()
			{
				oprot_.WriteMessageBegin(new TMessage("SetAvatarCalibrateTrigger", TMessageType.Call, seqid_));
				SetAvatarCalibrateTrigger_args args = new SetAvatarCalibrateTrigger_args();
				args.Write(oprot_);
				oprot_.WriteMessageEnd();
				oprot_.Transport.Flush();
			}

			/// <summary>
			/// One-way call with no arguments and no reply. It returns once the request is flushed.
			/// </summary>
			public void SetSendAvatarDataToEditor()
			{
				send_SetSendAvatarDataToEditor();
			}

			public void send_SetSendAvatarDataToEditor()
			{
				oprot_.WriteMessageBegin(new TMessage("SetSendAvatarDataToEditor", TMessageType.Call, seqid_));
				SetSendAvatarDataToEditor_args args = new SetSendAvatarDataToEditor_args();
				args.Write(oprot_);
				oprot_.WriteMessageEnd();
				oprot_.Transport.Flush();
			}

			/// <summary>
			/// One-way call with no arguments, following the same pattern as
			/// SetSendAvatarDataToEditor.
			/// </summary>
			public void SetAvatarServiceBatchMode()
			{
				send_SetAvatarServiceBatchMode();
			}

			public void send_SetAvatarServiceBatchMode()
			{
				oprot_.WriteMessageBegin(new TMessage("SetAvatarServiceBatchMode", TMessageType.Call, seqid_));
				SetAvatarServiceBatchMode_args args = new SetAvatarServiceBatchMode_args();
				args.Write(oprot_);
				oprot_.WriteMessageEnd();
				oprot_.Transport.Flush();
			}

			/// <summary>
			/// One-way call with no arguments. The client does not wait for any acknowledgement
			/// from the server.
			/// </summary>
			public void SetAvatarSharedLandmarks()
			{
				send_SetAvatarSharedLandmarks();
			}

			public void send_SetAvatarSharedLandmarks()
			{
				oprot_.WriteMessageBegin(new TMessage("SetAvatarSharedLandmarks", TMessageType.Call, seqid_));
				SetAvatarSharedLandmarks_args args = new SetAvatarSharedLandmarks_args();
				args.Write(oprot_);
				oprot_.WriteMessageEnd();
				oprot_.Transport.Flush();
			}

			/// <summary>
			/// Two-way setter. The parameter name is upper-case but is assigned to the field of the
			/// same name on the args struct.
			/// </summary>
			public void SetForwardVideoToBackground(bool IsForwardVideoToBackground)
			{
				send_SetForwardVideoToBackground(IsForwardVideoToBackground);
				recv_SetForwardVideoToBackground();
			}

			public void send_SetForwardVideoToBackground(bool IsForwardVideoToBackground)
			{
				oprot_.WriteMessageBegin(new TMessage("SetForwardVideoToBackground", TMessageType.Call, seqid_));
				SetForwardVideoToBackground_args args = new SetForwardVideoToBackground_args();
				args.IsForwardVideoToBackground = IsForwardVideoToBackground;
				args.Write(oprot_);
				oprot_.WriteMessageEnd();
				oprot_.Transport.Flush();
			}

			public void recv_SetForwardVideoToBackground()
			{
				TMessage msg = iprot_.ReadMessageBegin();
				if (msg.Type == TMessageType.Exception) {
					TApplicationException x = TApplicationException.Read(iprot_);
					iprot_.ReadMessageEnd();
					throw x;
				}
				SetForwardVideoToBackground_result result = new SetForwardVideoToBackground_result();
				result.Read(iprot_);
				iprot_.ReadMessageEnd();
				return;
			}

			/// <summary>
			/// Two-way setter that waits for the reply, so it blocks until the server has answered.
			/// </summary>
			public void SetAggressive(bool isAggressive)
			{
				send_SetAggressive(isAggressive);
				recv_SetAggressive();
			}

			public void send_SetAggressive(bool isAggressive)
			{
				oprot_.WriteMessageBegin(new TMessage("SetAggressive", TMessageType.Call, seqid_));
				SetAggressive_args args = new SetAggressive_args();
				args.IsAggressive = isAggressive;
				args.Write(oprot_);
				oprot_.WriteMessageEnd();
				oprot_.Transport.Flush();
			}

			public void recv_SetAggressive()
			{
				TMessage msg = iprot_.ReadMessageBegin();
				if (msg.Type == TMessageType.Exception) {
					TApplicationException x = TApplicationException.Read(iprot_);
					iprot_.ReadMessageEnd();
					throw x;
				}
				SetAggressive_result result = new SetAggressive_result();
				result.Read(iprot_);
				iprot_.ReadMessageEnd();
				return;
			}

			/// <summary>
			/// Sends the byte array in the Url field and blocks for a bool result. As with the
			/// other getters, a false reply is returned and a missing result throws.
			/// </summary>
			public bool CaptureSnapshot(byte[] url)
			{
				send_CaptureSnapshot(url);
				return recv_CaptureSnapshot();
			}

			public void send_CaptureSnapshot(byte[] url)
			{
				oprot_.WriteMessageBegin(new TMessage("CaptureSnapshot", TMessageType.Call, seqid_));
				CaptureSnapshot_args args = new CaptureSnapshot_args();
				// The array reference is assigned as given; its bytes are serialized when Write
				// runs on the next line.
				args.Url = url;
				args.Write(oprot_);
				oprot_.WriteMessageEnd();
				oprot_.Transport.Flush();
			}

			public bool recv_CaptureSnapshot()
			{
				TMessage msg = iprot_.ReadMessageBegin();
				if (msg.Type == TMessageType.Exception) {
					TApplicationException x = TApplicationException.Read(iprot_);
					iprot_.ReadMessageEnd();
					throw x;
				}
				CaptureSnapshot_result result = new CaptureSnapshot_result();
				result.Read(iprot_);
				iprot_.ReadMessageEnd();
				// The success flag, not the bool value, decides whether the call returns or throws
				// MissingResult.
				if (result.__isset.success) {
					return result.Success;
				}
				throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "CaptureSnapshot failed: unknown result");
			}

			/// <summary>
			/// Boolean round trip with no arguments.
			/// </summary>
			public bool GetNeedPromptClosing3rdApp()
			{
				send_GetNeedPromptClosing3rdApp();
				return recv_GetNeedPromptClosing3rdApp();
			}

			public void send_GetNeedPromptClosing3rdApp()
			{
				oprot_.WriteMessageBegin(new TMessage("GetNeedPromptClosing3rdApp", TMessageType.Call, seqid_));
				GetNeedPromptClosing3rdApp_args args = new GetNeedPromptClosing3rdApp_args();
				args.Write(oprot_);
				oprot_.WriteMessageEnd();
				oprot_.Transport.Flush();
			}

			public bool recv_GetNeedPromptClosing3rdApp()
			{
				TMessage msg = iprot_.ReadMessageBegin();
				if (msg.Type == TMessageType.Exception) {
					TApplicationException x = TApplicationException.Read(iprot_);
					iprot_.ReadMessageEnd();
					throw x;
				}
				GetNeedPromptClosing3rdApp_result result = new GetNeedPromptClosing3rdApp_result();
				result.Read(iprot_);
				iprot_.ReadMessageEnd();
				if (result.__isset.success) {
					return result.Success;
				}
				throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "GetNeedPromptClosing3rdApp failed: unknown result");
			}

			/// <summary>
			/// Boolean round trip with no arguments. The value comes straight from the reply's
			/// success field.
			/// </summary>
			public bool GetLastVideoIsStop()
			{
				send_GetLastVideoIsStop();
				return recv_GetLastVideoIsStop();
			}

			public void send_GetLastVideoIsStop()
			{
				oprot_.WriteMessageBegin(new TMessage("GetLastVideoIsStop", TMessageType.Call, seqid_));
				GetLastVideoIsStop_args args = new GetLastVideoIsStop_args();
				args.Write(oprot_);
				oprot_.WriteMessageEnd();
				oprot_.Transport.Flush();
			}

			public bool recv_GetLastVideoIsStop()
			{
				TMessage msg = iprot_.ReadMessageBegin();
				if (msg.Type == TMessageType.Exception) {
					TApplicationException x = TApplicationException.Read(iprot_);
					iprot_.ReadMessageEnd();
					throw x;
				}
				GetLastVideoIsStop_result result = new GetLastVideoIsStop_result();
				result.Read(iprot_);
				iprot_.ReadMessageEnd();
				if (result.__isset.success) {
					return result.Success;
				}
				throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "GetLastVideoIsStop failed: unknown result");
			}

			/// <summary>
			/// Two-way setter. It waits for the reply, so server errors arrive as
			/// TApplicationException.
			/// </summary>
			public void SetPreviewingSnapshot(bool previewingSnapshot)
			{
				send_SetPreviewingSnapshot(previewingSnapshot);
				recv_SetPreviewingSnapshot();
			}

			public void send_SetPreviewingSnapshot(bool previewingSnapshot)
			{
				oprot_.WriteMessageBegin(new TMessage("SetPreviewingSnapshot", TMessageType.Call, seqid_));
				SetPreviewingSnapshot_args args = new SetPreviewingSnapshot_args();
				args.PreviewingSnapshot = previewingSnapshot;
				args.Write(oprot_);
				oprot_.WriteMessageEnd();
				oprot_.Transport.Flush();
			}

			public void recv_SetPreviewingSnapshot()
			{
				TMessage msg = iprot_.ReadMessageBegin();
				if (msg.Type == TMessageType.Exception) {
					TApplicationException x = TApplicationException.Read(iprot_);
					iprot_.ReadMessageEnd();
					throw x;
				}
				SetPreviewingSnapshot_result result = new SetPreviewingSnapshot_result();
				result.Read(iprot_);
				iprot_.ReadMessageEnd();
				return;
			}

			/// <summary>
			/// Two-way setter following the same send-then-read order as the others.
			/// </summary>
			public void SetEnableTypingPreset(bool enableTypingPreset)
			{
				send_SetEnableTypingPreset(enableTypingPreset);
				recv_SetEnableTypingPreset();
			}

			public void send_SetEnableTypingPreset(bool enableTypingPreset)
			{
				oprot_.WriteMessageBegin(new TMessage("SetEnableTypingPreset", TMessageType.Call, seqid_));
				SetEnableTypingPreset_args args = new SetEnableTypingPreset_args();
				args.EnableTypingPreset = enableTypingPreset;
				args.Write(oprot_);
				oprot_.WriteMessageEnd();
				oprot_.Transport.Flush();
			}

			public void recv_SetEnableTypingPreset()
			{
				TMessage msg = iprot_.ReadMessageBegin();
				if (msg.Type == TMessageType.Exception) {
					TApplicationException x = TApplicationException.Read(iprot_);
					iprot_.ReadMessageEnd();
					throw x;
				}
				SetEnableTypingPreset_result result = new SetEnableTypingPreset_result();
				result.Read(iprot_);
				iprot_.ReadMessageEnd();
				return;
			}

			/// <summary>
			/// Two-way setter. The flag is sent unchanged and the empty result struct is read to
			/// complete the exchange.
			/// </summary>
			public void SetTurnOffPanelAfterEndSession(bool isTurnOff)
			{
				send_SetTurnOffPanelAfterEndSession(isTurnOff);
				recv_SetTurnOffPanelAfterEndSession();
			}

			public void send_SetTurnOffPanelAfterEndSession(bool isTurnOff)
			{
				oprot_.WriteMessageBegin(new TMessage("SetTurnOffPanelAfterEndSession", TMessageType.Call, seqid_));
				SetTurnOffPanelAfterEndSession_args args = new SetTurnOffPanelAfterEndSession_args();
				args.IsTurnOff = isTurnOff;
				args.Write(oprot_);
				oprot_.WriteMessageEnd();
				oprot_.Transport.Flush();
			}

			public void recv_SetTurnOffPanelAfterEndSession()
			{
				TMessage msg = iprot_.ReadMessageBegin();
				if (msg.Type == TMessageType.Exception) {
					TApplicationException x = TApplicationException.Read(iprot_);
					iprot_.ReadMessageEnd();
					throw x;
				}
				SetTurnOffPanelAfterEndSession_result result = new SetTurnOffPanelAfterEndSession_result();
				result.Read(iprot_);
				iprot_.ReadMessageEnd();
				return;
			}

			/// <summary>
			/// Boolean round trip. The send_ step must complete before recv_IsUERunning reads the
			/// reply from the shared input protocol.
			/// </summary>
			public bool IsUERunning()
			{
				send_IsUERunning();
				return recv_IsUERunning();
			}

			/// <summary>
			/// Writes an empty args struct under the IsUERunning name and flushes, so the request
			/// leaves the client before the reply is awaited.
			/// </summary>
			public void send_IsUERunning()
			{
				oprot_.WriteMessageBegin(new TMessage("IsUERunning", TMessageType.Call, seqid_));
				IsUERunning_args args = new IsUERunning_args();
				args.Write(oprot_);
				oprot_.WriteMessageEnd();
				oprot_.Transport.Flush();
			}
		}
	}
}
