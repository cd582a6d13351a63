/*
 * Runs the RalbeRex client from CloudProxy against one cloud server shared by every test in the
 * class. CloudFixture starts that server in-process unless RALBEREX_CLOUD_URL names one to use.
 * Each test takes a new client pointed at that base URL. Tests that need an account register a new
 * address and sign in through SignedIn. Several tests show that a true return only means the
 * server answered, and the real outcome sits in a status field.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CloudService;
using RalbeRexProxy;
using Xunit;

namespace RalbeRex.Tests
{
    /// <summary>
    /// Starts the cloud stand-in in-process, or uses the one at RALBEREX_CLOUD_URL when set.
    /// </summary>
    public sealed class CloudFixture : IDisposable
    {
        readonly CloudServer m_server;
        /// <summary>
        /// Read once from the environment. A null or empty value makes the constructor start its
        /// own server and replace this URL with that server's.
        /// </summary>
        public readonly string BaseUrl = Environment.GetEnvironmentVariable("RALBEREX_CLOUD_URL");

        public CloudFixture()
        {
            if (string.IsNullOrEmpty(BaseUrl))
            {
                m_server = new CloudServer(FreePort());
                m_server.Start();
                BaseUrl = m_server.BaseUrl;
            }
        }

        public static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose()
        {
            // The null-conditional call is needed because no server is started when the URL came
            // from the environment.
            m_server?.Dispose();
        }
    }

    /// <summary>
    /// IClassFixture makes xUnit create one CloudFixture for all tests of this class and pass it to
    /// each test instance.
    /// </summary>
    public class CloudBridgeTests : IClassFixture<CloudFixture>
    {
        readonly CloudFixture m_fixture;

        public CloudBridgeTests(CloudFixture fixture)
        {
            m_fixture = fixture;
        }

        IRalbeRex NewClient()
        {
            IRalbeRex cloud = CloudProxy.GetInterface();
            cloud.SetProductName("ChromaCam");
            cloud.SetApiPrefix(m_fixture.BaseUrl);
            return cloud;
        }

        static string NewEmail()
        {
            // A new GUID per address keeps accounts unique on a server that outlives a single
            // test.
            return Guid.NewGuid().ToString("N") + "@example.com";
        }

        /// <summary>Registers a Google account and signs in with it.</summary>
        IRalbeRex SignedIn(out LoginResult result)
        {
            IRalbeRex cloud = NewClient();
            string email = NewEmail();
            RegisterResult reg;
            string regError;
            // A Google account registered with the same token twice can sign in at once, unlike
            // the Milerel account in the activation test.
            Assert.True(cloud.Register("uuid", "Ann", "Lee", email, "refresh-token", "refresh-token", AccountType.Google, out reg, out regError));
            Assert.Equal(RegisterStatus.Ok, reg.registerStatus);
            string errMsg, accountErrorDesc;
            Assert.True(cloud.Login("uuid", email, "refresh-token", out result, out errMsg, out accountErrorDesc));
            Assert.Equal(LoginStatus.Ok, result.loginStatus);
            return cloud;
        }

        [Fact]
        public void RegisterThenSignInGivesAFreeAccount()
        {
            LoginResult result;
            IRalbeRex cloud = SignedIn(out result);
            Assert.Equal(SubscriptionStatus.Free, result.subscriptionStatus);
            // The friendly name is the first and last name from registration joined by a space.
            // The value 5 is the free image limit that the heartbeat also reports.
            Assert.Equal("Ann Lee", cloud.GetFriendlyUsername());
            Assert.Equal(5, result.generate_image_max);
        }

        [Fact]
        public void RegisteringATakenAddressIsRefusedWithTheServerText()
        {
            IRalbeRex cloud = NewClient();
            string email = NewEmail();
            RegisterResult reg;
            string error;
            // The first registration's result is ignored. The second call returns true because the
            // server answered, with the refusal in registerStatus and the server's text in error.
            cloud.Register("uuid", "A", "B", email, "pw", "pw", AccountType.Milerel, out reg, out error);
            Assert.True(cloud.Register("uuid", "A", "B", email, "pw", "pw", AccountType.Milerel, out reg, out error));
            Assert.Equal(RegisterStatus.REGISTER_FAILURE, reg.registerStatus);
            Assert.Equal("This email address has already been taken.", error);
        }

        [Fact]
        public void TokenSignInUsesTheTokenOfAnEarlierSignIn()
        {
            LoginResult first;
            SignedIn(out first);
            LoginResult result;
            string errMsg, accountErrorDesc;
            // A new client signs in with only the access token from the first sign-in and gets the
            // same account.
            Assert.True(NewClient().TokenLogin("uuid", first.accessToken, out result, out errMsg, out accountErrorDesc));
            Assert.Equal(LoginStatus.Ok, result.loginStatus);
            Assert.Equal(first.email, result.email);
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            LoginResult first;
            SignedIn(out first);
            LoginResult result;
            string errMsg, accountErrorDesc;
            // Login still returns true for a wrong password; the failure shows in loginStatus, and
            // errMsg carries the text.
            Assert.True(NewClient().Login("uuid", first.email, "wrong", out result, out errMsg, out accountErrorDesc));
            Assert.Equal(LoginStatus.LOGIN_FAILURE, result.loginStatus);
            Assert.False(string.IsNullOrEmpty(errMsg));
        }

        [Fact]
        public void UnactivatedAccountGetsTheActivationFailureStatus()
        {
            IRalbeRex cloud = NewClient();
            string email = NewEmail();
            RegisterResult reg;
            string error;
            cloud.Register("uuid", "A", "B", email, "pw", "pw", AccountType.Milerel, out reg, out error);
            LoginResult result;
            string errMsg, accountErrorDesc;
            // A Milerel account is not activated after registration, so sign-in fails with
            // ActivationFailure and an account error description that mentions activation.
            cloud.Login("uuid", email, "pw", out result, out errMsg, out accountErrorDesc);
            Assert.Equal(LoginStatus.LOGIN_FAILURE, result.loginStatus);
            Assert.Equal(SubscriptionStatus.ActivationFailure, result.subscriptionStatus);
            Assert.Contains("activated", accountErrorDesc);
            Assert.Equal(ApiResult.RESULT_FAILURE, cloud.IsAccountActivated());
        }

        [Fact]
        public void UnreachableServerGivesTheOfflineResult()
        {
            IRalbeRex cloud = CloudProxy.GetInterface();
            // The port from FreePort has no listener, so the request cannot connect and Login
            // reports ServerError with a message.
            cloud.SetApiPrefix("http://127.0.0.1:" + CloudFixture.FreePort() + "/");
            LoginResult result;
            string errMsg, accountErrorDesc;
            cloud.Login("uuid", "a@example.com", "pw", out result, out errMsg, out accountErrorDesc);
            Assert.Equal(LoginStatus.ServerError, result.loginStatus);
            Assert.False(string.IsNullOrEmpty(errMsg));
        }

        [Fact]
        public void EmailCheckFindsRegisteredAccountsOnly()
        {
            LoginResult signedIn;
            IRalbeRex cloud = SignedIn(out signedIn);
            EmailExistsResult result;
            // Both lookups return true. exists separates a registered address from an unknown one,
            // and for a registered address accountType gives the type it was registered with.
            Assert.True(cloud.CheckIfEmailAddressExists(signedIn.email, new CallerAuthentication(), out result));
            Assert.True(result.exists);
            Assert.Equal(AccountType.Google, result.accountType);
            Assert.True(cloud.CheckIfEmailAddressExists(NewEmail(), new CallerAuthentication(), out result));
            Assert.False(result.exists);
        }

        [Fact]
        public void SubscriptionAndHeartbeatAnswerFree()
        {
            LoginResult signedIn;
            IRalbeRex cloud = SignedIn(out signedIn);
            CheckSubscriptionResult sub = new CheckSubscriptionResult();
            Assert.True(cloud.CheckSubscription(ref sub));
            Assert.Equal(LoginStatus.Ok, sub.loginStatus);
            Assert.Equal(SubscriptionStatus.Free, sub.subscriptionStatus);
            Assert.False(string.IsNullOrEmpty(sub.accessToken));

            // forceLogout starts as true so the test can see the heartbeat clear it. The other ref
            // values start neutral and are filled from the server, with the limit matching
            // generate_image_max from sign-in.
            bool forceLogout = true;
            string message = null;
            SubscriptionStatus subscription = SubscriptionStatus.UNKNOWN, avatarSub = SubscriptionStatus.UNKNOWN;
            DateTime? expiration = null;
            int limit = 0, remaining = 0;
            cloud.Heartbeat("uuid", signedIn.email, "en-US", ref forceLogout, ref message, ref subscription, ref expiration, ref avatarSub, ref limit, ref remaining);
            Assert.False(forceLogout);
            Assert.Equal(SubscriptionStatus.Free, subscription);
            Assert.Equal(5, limit);
        }

        [Fact]
        public void UpgradeCheckReportsUpToDate()
        {
            // null means no upgrade is offered.
            Assert.Null(NewClient().IsUpgradeAvailable());
        }

        [Fact]
        public void UserSettingRoundTrips()
        {
            LoginResult signedIn;
            IRalbeRex cloud = SignedIn(out signedIn);
            bool value;
            // A setting that was never set reads as false. After SetUserSetting, the same key
            // reads back true.
            Assert.True(cloud.GetUserSetting("subscribe", out value));
            Assert.False(value);
            Assert.True(cloud.SetUserSetting("subscribe", true));
            Assert.True(cloud.GetUserSetting("subscribe", out value));
            Assert.True(value);
        }

        [Fact]
        public void MediaUploadEndsJoinedInTheStore()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ralberex-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // RALBEREX_S3_DIR names the folder that the test later searches for the stored upload.
            Environment.SetEnvironmentVariable("RALBEREX_S3_DIR", Path.Combine(dir, "s3"));
            try
            {
                string video = Path.Combine(dir, "720p.mp4");
                // 6 MiB of bytes from a Random with a fixed seed, so the stored file can be
                // compared byte for byte.
                byte[] data = new byte[6 * 1024 * 1024];
                new Random(1).NextBytes(data);
                File.WriteAllBytes(video, data);
                string meta = Path.Combine(dir, "meta.xml");
                // Both upload calls take this job file rather than the video path; the job file
                // names the video in OUTPUT_FILENAME.
                File.WriteAllText(meta, "<Job><OUTPUT_FILENAME>" + video + "</OUTPUT_FILENAME><Resources name=\"res\" dir=\"\" /></Job>");

                LoginResult signedIn;
                IRalbeRex cloud = SignedIn(out signedIn);
                ManualResetEvent done = new ManualResetEvent(false);
                bool ok = false;
                string url = null;
                // The callback ends the wait on the first failure or at 100 percent progress. On
                // success, text is the media URL; on failure, it becomes the message of
                // Assert.True.
                UploadCallbackType cb = (success, progress, text) =>
                {
                    if (!success || progress == 100)
                    {
                        ok = success;
                        url = text;
                        done.Set();
                    }
                };
                Assert.True(cloud.UploadMetadata(meta, cb, UploadPerm.UPLOAD_PRIVATE));
                Assert.True(cloud.UploadMedia(meta, cb, UploadPerm.UPLOAD_PRIVATE));
                Assert.True(done.WaitOne(30000));
                Assert.True(ok, url);
                // Polls IsUploadingData up to 100 times at 50 ms intervals, 5 seconds at most,
                // before asserting it is false.
                for (int i = 0; i < 100 && cloud.IsUploadingData(); i++)
                    Thread.Sleep(50);
                Assert.False(cloud.IsUploadingData());
                Assert.StartsWith(m_fixture.BaseUrl + "videos/", url);
                // Exactly one file named 720p.mp4 must exist anywhere under the store folder, and
                // it must have the same bytes as the source.
                string stored = Directory.GetFiles(Path.Combine(dir, "s3"), "720p.mp4", SearchOption.AllDirectories).Single();
                Assert.Equal(data, File.ReadAllBytes(stored));
            }
            finally
            {
                // Removes the temp folder, and the store folder inside it, even when an assert has
                // failed.
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void AvatarUploadListDelete()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ralberex-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string model = Path.Combine(dir, "model.vrm");
                string thumb = Path.Combine(dir, "thumb.png");
                File.WriteAllBytes(model, new byte[] { 1, 2, 3, 0, 255 });
                File.WriteAllBytes(thumb, new byte[] { 137, 80, 78, 71 });
                LoginResult signedIn;
                IRalbeRex cloud = SignedIn(out signedIn);

                AvatarUploadResponse upload;
                // hash1 is the hash sent with the upload. The list then shows the upload's id and
                // the model's file name as UserName.
                Assert.True(cloud.UploadAvatar(model, thumb, "hash1", out upload));
                Avatars avatars;
                Assert.True(cloud.ListAvatar(out avatars));
                Avatar listed = avatars.AvatarList.Single();
                Assert.Equal(upload.Id, listed.Id);
                Assert.Equal("model.vrm", listed.UserName);
                AvatarCountResponse count;
                Assert.True(cloud.CountAvatar(out count));
                Assert.Equal(1, count.Count);

                AvatarDeleteResponse deleted;
                Assert.True(cloud.DeleteAvatar(upload.Id, out deleted));
                Assert.NotNull(deleted.Status);
                Assert.True(cloud.ListAvatar(out avatars));
                // With no avatars left, AvatarList is null rather than an empty list.
                Assert.Null(avatars.AvatarList);
                // A second delete of the same id returns false with status code NotFound.
                Assert.False(cloud.DeleteAvatar(upload.Id, out deleted));
                Assert.Equal(HttpStatusCode.NotFound, deleted.StatusCode);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ImageGenerationAnswersPlaceholderImages()
        {
            LoginResult signedIn;
            IRalbeRex cloud = SignedIn(out signedIn);
            GeneratedImageResponse response = null;
            string errorMsg = null;
            // Asks for one 512x512 image; the answer holds its URL under the server's images/
            // path.
            Assert.True(cloud.GenerateImage("a red fox", "512x512", 1, ref response, ref errorMsg));
            string url = response.result.data.Single().url;
            Assert.StartsWith(m_fixture.BaseUrl + "images/", url);
            // The remaining count is the free limit of 5 minus the one image just generated.
            Assert.Equal(4, response.remain_generate_images.number_remaining);
        }
    }
}
