/*
 * Runs the avatar cloud jobs end to end. Each test gets its own CloudServer on a free loopback
 * port, a newly registered and signed-in account, a controller built by reflection around that
 * client, and a temp folder holding a small model file and a thumbnail. Tests reach the controller
 * only through Call, and Dispose stops the server and deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using CloudService;
using RalbeRex;
using RalbeRexProxy;
using Xunit;

namespace CameraUI.Tests
{
    /// <summary>
    /// The avatar jobs through the program's AvatarCloudController and AvatarEncryptionHelper,
    /// against the cloud stand-in on 127.0.0.1 and a signed-in cloud client made as App makes it.
    /// </summary>
    public class AvatarJobTests : IDisposable
    {
        /// <summary>
        /// The controller is looked up by name in the assembly that holds AvatarEncryptionHelper;
        /// GetType with true throws if it is not there, so a renamed type fails every test during
        /// setup.
        /// </summary>
        static readonly Type ControllerType = typeof(AvatarEncryptionHelper).Assembly.GetType("CameraUI.AvatarCloudController", true);
        readonly CloudServer m_server;
        readonly LoginResult m_login;
        readonly object m_controller;
        readonly string m_dir = Path.Combine(Path.GetTempPath(), "cameraui-test-" + Guid.NewGuid().ToString("N"));
        readonly string m_model, m_thumb;

        public AvatarJobTests()
        {
            // Binding port 0 lets the OS pick a free port, and the probe is stopped again so that
            // CloudServer can take that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            m_server = new CloudServer(port);
            m_server.Start();

            IRalbeRex cloud = CloudProxy.GetInterface();
            cloud.SetProductName("ChromaCam");
            cloud.SetApiPrefix(m_server.BaseUrl);
            string email = Guid.NewGuid().ToString("N") + "@example.com", errMsg, accountErrorDesc;
            RegisterResult reg;
            Assert.True(cloud.Register("uuid", "Ann", "Lee", email, "token", "token", AccountType.Google, out reg, out errMsg));
            Assert.True(cloud.Login("uuid", email, "token", out m_login, out errMsg, out accountErrorDesc));
            // NonPublic in the binding flags lets CreateInstance also find a non-public
            // constructor that takes the cloud client.
            m_controller = Activator.CreateInstance(ControllerType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { cloud }, null);

            Directory.CreateDirectory(m_dir);
            m_model = Path.Combine(m_dir, "avatar.glb");
            m_thumb = Path.Combine(m_dir, "avatar.png");
            File.WriteAllBytes(m_model, new byte[] { 103, 108, 84, 70, 2, 0, 0, 0, 255 });
            File.WriteAllBytes(m_thumb, new byte[] { 137, 80, 78, 71 });
        }

        public void Dispose()
        {
            m_server.Dispose();
            Directory.Delete(m_dir, true);
        }

        /// <summary>Calls a controller method; out values come back in args.</summary>
        object Call(string method, params object[] args)
        {
            // MethodInfo.Invoke writes ref and out values back into args, so tests pass arrays and
            // read them afterwards. Enum results become their names, which is why a result is
            // compared with the string "OK".
            object result = ControllerType.GetMethod(method).Invoke(m_controller, args);
            return result is Enum ? result.ToString() : result;
        }

        [Fact]
        public void ImportSavesTheModelToTheCloudAndSyncListsIt()
        {
            // As the import job does: SaveModel uploads a model the cloud lacks, then finds it.
            object[] args = { m_model, null, m_login };
            // args[1] is the out avatar. It is null after the first call and filled by the second,
            // whose model hash must equal the helper's MD5 of the same file.
            Assert.Equal("OK", Call("SaveModel", args));
            Assert.Null(args[1]);
            Assert.Equal("OK", Call("SaveModel", args));
            var avatar = (Avatar)args[1];
            Assert.Equal(new AvatarEncryptionHelper().GetMD5Hash(m_model), avatar.ModelHash);
            Assert.EndsWith(".glb", avatar.ModelName);

            object blob = Call("ConvertAvatarModelToCreatorBlob", avatar, m_login.userId);
            Assert.Equal("OK", Call("SaveModelSuccess", blob, null));
            // ListAvatar takes one out argument, so a one-element array is enough. The single
            // listed entry must be the avatar that was just saved.
            var listed = (Avatars)Call("ListAvatar", new object[1]);
            Assert.Equal(avatar.Id, listed.AvatarList.Single().Id);
        }

        [Fact]
        public void UploadsFillTheSlotsAndDeleteFreesOne()
        {
            int slots = (int)Call("GetRemainSlotNumber");
            Assert.True(slots > 0);
            string id = null;
            // Uploads as many models as there are free slots and keeps the id from args[2] of the
            // last upload. For example, 3 free slots give 3 uploads, after which 0 slots remain.
            for (int i = 0; i < slots; i++)
            {
                object[] args = { m_model, m_thumb, null, null, null };
                Assert.Equal("OK", Call("UploadAvatar", args));
                id = (string)args[2];
            }
            Assert.Equal(0, (int)Call("GetRemainSlotNumber"));
            // One upload past the limit is refused. Deleting the last id frees exactly one slot,
            // and deleting that id again must not return OK.
            Assert.Equal("EXCEED_LIMIT", Call("UploadAvatar", m_model, m_thumb, null, null, null));

            Assert.Equal("OK", Call("DeleteAvatar", id, null));
            Assert.Equal(1, (int)Call("GetRemainSlotNumber"));
            Assert.NotEqual("OK", Call("DeleteAvatar", id, null));
        }

        [Fact]
        public void PasswordLockedModelOpensOnlyWithItsPassword()
        {
            // The model file encryption of the avatar password jobs (ControlPanel.SetAvatarPassword,
            // AvatarChangePassword_Click).
            var helper = new AvatarEncryptionHelper();
            string locked = Path.Combine(m_dir, "locked.glb"), opened = Path.Combine(m_dir, "opened.glb");
            string nonce = null, tag = null;
            // nonce and tag start as null and are filled by the encryption. Decryption needs both
            // plus the password, and with the wrong password it returns false.
            Assert.True(helper.EncryptWithKey(m_model, locked, "secret1", ref nonce, ref tag));
            Assert.NotEqual(File.ReadAllBytes(m_model), File.ReadAllBytes(locked));

            Assert.False(helper.DecryptWithKey(locked, opened, "secret2", nonce, tag));
            Assert.True(helper.DecryptWithKey(locked, opened, "secret1", nonce, tag));
            Assert.Equal(File.ReadAllBytes(m_model), File.ReadAllBytes(opened));
        }
    }
}
