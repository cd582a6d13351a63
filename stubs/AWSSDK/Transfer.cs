// Stand-in for the AWS SDK for .NET v1 S3 TransferUtility (Amazon.S3.Transfer): uploads every file
// of a folder into the local object store of the AmazonS3Client stand-in.
using System;
using System.Collections.Generic;
using System.IO;

namespace Amazon.S3.Transfer
{
    public class TransferUtilityUploadDirectoryRequest
    {
        public string Directory { get; set; }
        public string BucketName { get; set; }
        public string KeyPrefix { get; set; }
        public Dictionary<string, string> Metadata { get; } = new Dictionary<string, string>();

        public TransferUtilityUploadDirectoryRequest WithMetadata(string key, string value)
        {
            Metadata[key] = value;
            return this;
        }
    }

    public class TransferUtility
    {
        public TransferUtility(AmazonS3 s3Client)
        {
        }

        public void UploadDirectory(TransferUtilityUploadDirectoryRequest request)
        {
            if (!System.IO.Directory.Exists(request.Directory))
                throw new ArgumentException("The directory " + request.Directory + " does not exist!");
            // Metadata is dropped here, while the SDK sets it on every object it uploads.
            foreach (string file in System.IO.Directory.GetFiles(request.Directory))
            {
                string target = AmazonS3Client.ObjectPath(request.BucketName, (request.KeyPrefix ?? "") + Path.GetFileName(file));
                System.IO.Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
        }
    }
}
