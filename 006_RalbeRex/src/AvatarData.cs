/*
 * Maps the avatar service's XML replies onto plain classes for XmlSerializer, with one root type
 * per reply and each root bound to a "resp" element. Avatar records arrive as repeated item
 * elements. Each record carries a files element, and that element's own item children become
 * AvatarFile entries. Properties marked XmlIgnore are never read from the XML; the caller sets
 * them afterwards, such as the HTTP status and message of a reply or an avatar's model details.
 * Avatar.ToAvatarObj turns a listed avatar into the AvatarBlob record that is saved, and
 * AvatarDeleteResponse accepts either a success or a failed element through a choice identifier.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Windows;
using System.Net;

namespace RalbeRex
{
    /// <summary>
    /// One downloadable file of an avatar. Each property is read from the child element named in
    /// its attribute, and an element absent from the reply leaves that property null.
    /// </summary>
    public class AvatarFile
    {
        [XmlElement("file_type")]
        public string FileType
        {
            get;
            set;
        }
        [XmlElement("url")]
        public string Url
        {
            get;
            set;
        }
        [XmlElement("name")]
        public string Name
        {
            get;
            set;
        }
        [XmlElement("hashid")]
        public string HashId
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Wrapper for the files element. The array carries XmlElement rather than XmlArray, so its
    /// entries are the item children placed directly inside files, with no extra list element
    /// between them.
    /// </summary>
    public class AvatarFiles
    {
        [XmlElement("item")]
        public AvatarFile[] AvatarFileList
        {
            get;
            set;
        }
    }

    /// <summary>
    /// One avatar as listed in an item element, used both in Avatars and in
    /// AvatarSubmitOTPResponse; the XmlIgnore members below are set after parsing.
    /// </summary>
    public class Avatar
    {
        [XmlElement("id")]
        public string Id
        {
            get;
            set;
        }
        [XmlElement("name")]
        public string UserName
        {
            get;
            set;
        }
        [XmlElement("email")]
        public string Email
        {
            get;
            set;
        }
        [XmlElement("files")]
        public AvatarFiles Files
        {
            get;
            set;
        }
        /// <summary>
        /// XmlSerializer reads this as an XML boolean, so only text such as true, false, 1 or 0
        /// parses; any other text makes the whole deserialization fail.
        /// </summary>
        [XmlElement("encrypted")]
        public bool Encrypted
        {
            get;
            set;
        }

        [XmlElement("platform")]
        public string Platform
        {
            get;
            set;
        }

        /// <summary>
        /// Filled by the UI from the model file and the login, not read from the reply.
        /// </summary>
        [XmlIgnore] public string UserId { get; set; }
        [XmlIgnore] public string ModelHash { get; set; }
        [XmlIgnore] public string ModelName { get; set; }
        [XmlIgnore] public string ModelUri { get; set; }
        [XmlIgnore] public string PreviewUri { get; set; }
        [XmlIgnore] public int AvatarOrigin { get; set; }
        [XmlIgnore] public bool IsDecryptedLocal { get; set; }
        [XmlIgnore] public AvatarBlob AvatarBlob { get; set; }

        /// <summary>
        /// The user's own creation unless it came from the creator library (origin 1).
        /// </summary>
        public bool IsMyCreationAvatar()
        {
            return AvatarOrigin != 1;
        }

        /// <summary>
        /// Copies the caller-filled fields into a new AvatarBlob and leaves Paid and Restricted
        /// false. IsMyCreationAvatar is computed at this moment, so an origin of 1 gives false and
        /// 0 or 2 gives true.
        /// </summary>
        public AvatarBlob ToAvatarObj()
        {
            return new AvatarBlob { UserId = UserId, ModelHash = ModelHash, ModelName = ModelName, Encrypted = Encrypted, AvatarOrigin = AvatarOrigin, IsMyCreationAvatar = IsMyCreationAvatar() };
        }
    }

    /// <summary>
    /// What is saved of an avatar, in the cloud and in the local record kept by model hash;
    /// Restricted blocks a later import of the same model.
    /// </summary>
    public class AvatarBlob
    {
        public string UserId { get; set; }
        public string ModelHash { get; set; }
        public string ModelName { get; set; }
        public bool Encrypted { get; set; }
        public bool Paid { get; set; }
        public bool Restricted { get; set; }
        public bool IsMyCreationAvatar { get; set; }
        public int AvatarOrigin { get; set; }
    }

    /// <summary>
    /// Reply for a single avatar. It carries the same elements as Avatar but is a root type, so it
    /// can be deserialized on its own. Message and StatusCode come from the HTTP exchange, not from
    /// the XML.
    /// </summary>
    [XmlRoot("resp")]
    public class AvatarDetail
    {
        [XmlElement("id")]
        public string Id
        {
            get;
            set;
        }
        [XmlElement("name")]
        public string UserName
        {
            get;
            set;
        }
        [XmlElement("email")]
        public string Email
        {
            get;
            set;
        }
        [XmlElement("files")]
        public AvatarFiles Files
        {
            get;
            set;
        }
        [XmlElement("encrypted")]
        public bool Encrypted
        {
            get;
            set;
        }
        [XmlElement("platform")]
        public string Platform
        {
            get;
            set;
        }
        [XmlIgnore]
        public string Message
        {
            get;
            set;
        }
        [XmlIgnore]

        public System.Net.HttpStatusCode StatusCode
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Body of the item inside a delete reply.
    /// </summary>
    public class AvatarDeleteContent
    {
        [XmlElement("id")]
        public string Id
        {
            get;
            set;
        }

        /// <summary>
        /// The initializer runs when the serializer creates the object, so a reply without a
        /// message element keeps this default text, and a reply with one replaces it.
        /// </summary>
        [XmlElement("message")]
        public string Message { get; set; } = "Successfully delete avatar";
    }
    public class AvatarDeleteStatus
    {
        [XmlElement("item")]
        public AvatarDeleteContent Content
        {
            get;
            set;
        }
    }
    /// <summary>
    /// The XmlEnum names must match the element names on AvatarDeleteResponse.Status exactly;
    /// renaming either side breaks the choice mapping.
    /// </summary>
    public enum AvatarDeleteStatusKind
    {
        [XmlEnum("success")]
        Success,
        [XmlEnum("failed")]
        Failed
    }
    [XmlRoot("resp")]
    public class AvatarDeleteResponse
    {
        /// <summary>
        /// Both element names fill the same property, so a success and a failure reply produce the
        /// same object; which element arrived is kept in StatusKind.
        /// </summary>
        [XmlChoiceIdentifier("StatusKind")]
        [XmlElement("success")]
        [XmlElement("failed")]
        public AvatarDeleteStatus Status
        {
            get;
            set;
        }
        /// <summary>
        /// Set by the serializer to record which of the two elements was read; when writing, the
        /// serializer reads it to pick the element name.
        /// </summary>
        [XmlIgnore]
        public AvatarDeleteStatusKind StatusKind
        {
            get;
            set;
        }
        [XmlIgnore]
        public System.Net.HttpStatusCode StatusCode
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Reply to the avatar list request, where every item element becomes one Avatar.
    /// </summary>
    [XmlRoot("resp")]
    public class Avatars
    {
        [XmlElement("item")]
        public Avatar[] AvatarList
        {
            get;
            set;
        }
        [XmlIgnore]
        public string Message
        {
            get;
            set;
        }

        [XmlIgnore]
        public HttpStatusCode StatusCode
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Reply to a model password check. The valid element is kept as raw text rather than parsed as
    /// a boolean, so callers compare strings; iv and tag are likewise returned as text.
    /// </summary>
    [XmlRoot("resp")]
    public class AvatarVerifyModelPasswordResponse
    {
        [XmlElement("valid")]
        public string Valid
        {
            get;
            set;
        }
        [XmlElement("iv")]
        public string Iv
        {
            get;
            set;
        }
        [XmlElement("tag")]
        public string Tag
        {
            get;
            set;
        }
        [XmlIgnore]
        public string Message
        {
            get;
            set;
        }
        [XmlIgnore]
        public System.Net.HttpStatusCode StatusCode
        {
            get;
            set;
        }

    }

    /// <summary>
    /// Reply to removing a model password. The lowercase success property holds the success element
    /// as text, and the caller sets ModelHash to tie the reply to its model.
    /// </summary>
    [XmlRoot("resp")]
    public class AvatarModelRemovePasswordResponse
    {
        [XmlElement("success")]
        public string success
        {
            get;
            set;
        }

        [XmlElement("message")]
        public string Message
        {
            get;
            set;
        }

        [XmlIgnore]
        public System.Net.HttpStatusCode StatusCode
        {
            get;
            set;
        }

        [XmlIgnore]
        public string ModelHash
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Reply to a password-reset request for a model; its status and action elements are kept as
    /// text.
    /// </summary>
    [XmlRoot("resp")]
    public class AvatarModelResetPassResponse
    {
        [XmlElement("status")]
        public string status
        {
            get;
            set;
        }

        [XmlElement("action")]
        public string action
        {
            get;
            set;
        }

        [XmlIgnore]
        public string Message
        {
            get;
            set;
        }

        [XmlIgnore]
        public System.Net.HttpStatusCode StatusCode
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Reply after an OTP code is submitted; when the item element is present, it is read as a full
    /// Avatar into NonEncryptedAvatar.
    /// </summary>
    [XmlRoot("resp")]
    public class AvatarSubmitOTPResponse
    {
        [XmlElement("status")]
        public string status
        {
            get;
            set;
        }

        [XmlElement("message")]
        public string Message
        {
            get;
            set;
        }
        [XmlElement("item")]
        public Avatar NonEncryptedAvatar
        {
            get;
            set;
        }

        [XmlIgnore]
        public System.Net.HttpStatusCode StatusCode
        {
            get;
            set;
        }
    }


    /// <summary>
    /// Reply to an avatar upload. Id, files and platform come from the XML, while the caller sets
    /// Message, ErrorCode, StatusCode and ModelHash.
    /// </summary>
    [XmlRoot("resp")]
    public class AvatarUploadResponse
    {
        [XmlElement("id")]
        public string Id
        {
            get;
            set;
        }
        [XmlElement("files")]
        public AvatarFiles Files
        {
            get;
            set;
        }
        [XmlElement("platform")]
        public string Platform
        {
            get;
            set;
        }
        [XmlIgnore]
        public string Message
        {
            get;
            set;
        }
        [XmlIgnore]
        public string ErrorCode
        {
            get;
            set;
        }
        [XmlIgnore]
        public HttpStatusCode StatusCode
        {
            get;
            set;
        }

        [XmlIgnore]
        public string ModelHash
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Shape of an error reply. It shares the resp root with the other replies, so the same body
    /// can be parsed as this type to read its message and code.
    /// </summary>
    [XmlRoot("resp")]
    public class ErrorResponse
    {
        [XmlElement("message")]
        public string Message
        {
            get;
            set;
        }
        [XmlElement("code")]
        public string Code
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Reply giving the avatar limit and the current count. Both are parsed as integers, so a
    /// missing element leaves 0 and non-numeric text fails the deserialization.
    /// </summary>
    [XmlRoot("resp")]
    public class AvatarCountResponse
    {
        [XmlElement("limit")]
        public int Limit
        {
            get;
            set;
        }
        [XmlElement("count")]
        public int Count
        {
            get;
            set;
        }

        [XmlIgnore]
        public string Message
        {
            get;
            set;
        }

        [XmlIgnore]
        public System.Net.HttpStatusCode StatusCode
        {
            get;
            set;
        }
    }

}
