// Stand-in for the AWS SDK for .NET v1 S3 client (Amazon.S3): the multipart upload calls
// UploadThread makes. Objects are kept in a local folder: $RALBEREX_S3_DIR, else <temp>/s3-standin.
using System;
using System.Collections.Generic;
using System.IO;
using Amazon.S3.Model;

namespace Amazon.S3
{
    public interface AmazonS3 : IDisposable
    {
        InitiateMultipartUploadResponse InitiateMultipartUpload(InitiateMultipartUploadRequest request);
        UploadPartResponse UploadPart(UploadPartRequest request);
        CompleteMultipartUploadResponse CompleteMultipartUpload(CompleteMultipartUploadRequest request);
        AbortMultipartUploadResponse AbortMultipartUpload(AbortMultipartUploadRequest request);
    }

    public class AmazonS3Exception : Exception
    {
        public string ErrorCode { get; private set; }

        public AmazonS3Exception(string message, string errorCode) : base(message)
        {
            ErrorCode = errorCode;
        }
    }

    public class AmazonS3Client : AmazonS3
    {
        internal static string Root
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("RALBEREX_S3_DIR");
                return String.IsNullOrEmpty(dir) ? Path.Combine(Path.GetTempPath(), "s3-standin") : dir;
            }
        }

        internal static string ObjectPath(string bucket, string key)
        {
            if (String.IsNullOrEmpty(bucket) || String.IsNullOrEmpty(key))
                throw new AmazonS3Exception("Bucket name and key are required", "InvalidRequest");
            return Path.Combine(Root, bucket, key.Replace('/', Path.DirectorySeparatorChar));
        }

        static string UploadDir(string uploadId)
        {
            string dir = Path.Combine(Root, ".uploads", uploadId ?? "");
            if (String.IsNullOrEmpty(uploadId) || !Directory.Exists(dir))
                throw new AmazonS3Exception("The specified upload does not exist", "NoSuchUpload");
            return dir;
        }

        /// <summary>
        /// The keys are ignored here, unlike the SDK client, which signs every request with them,
        /// so any pair works in this stub.
        /// </summary>
        public AmazonS3Client(string awsAccessKeyId, string awsSecretAccessKey)
        {
        }

        public InitiateMultipartUploadResponse InitiateMultipartUpload(InitiateMultipartUploadRequest request)
        {
            ObjectPath(request.BucketName, request.Key);
            string id = Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(Path.Combine(Root, ".uploads", id));
            return new InitiateMultipartUploadResponse { UploadId = id };
        }

        /// <summary>
        /// The request's Timeout is never read here, unlike the SDK client, which applies it to the
        /// part upload.
        /// </summary>
        public UploadPartResponse UploadPart(UploadPartRequest request)
        {
            string dir = UploadDir(request.UploadId);
            using (FileStream src = File.OpenRead(request.FilePath))
            using (FileStream dst = File.Create(Path.Combine(dir, request.PartNumber.ToString())))
            {
                src.Position = request.FilePosition;
                long total = Math.Min(request.PartSize, src.Length - request.FilePosition);
                long done = 0;
                int lastPercent = -1;
                byte[] buf = new byte[81920];
                while (done < total)
                {
                    int n = src.Read(buf, 0, (int)Math.Min(buf.Length, total - done));
                    if (n <= 0)
                        break;
                    dst.Write(buf, 0, n);
                    done += n;
                    int percent = (int)(done * 100 / total);
                    if (percent != lastPercent)
                    {
                        lastPercent = percent;
                        request.OnProgress(percent);
                    }
                }
            }
            return new UploadPartResponse { PartNumber = request.PartNumber };
        }

        /// <summary>
        /// Parts are joined in the order of the list, with no check of part size or ascending part
        /// numbers, both of which S3 enforces when an upload is completed.
        /// </summary>
        public CompleteMultipartUploadResponse CompleteMultipartUpload(CompleteMultipartUploadRequest request)
        {
            string dir = UploadDir(request.UploadId);
            string target = ObjectPath(request.BucketName, request.Key);
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            using (FileStream dst = File.Create(target))
            {
                foreach (UploadPartResponse part in request.PartETags)
                {
                    string partFile = Path.Combine(dir, part.PartNumber.ToString());
                    if (!File.Exists(partFile))
                        throw new AmazonS3Exception("One or more of the specified parts could not be found", "InvalidPart");
                    using (FileStream src = File.OpenRead(partFile))
                        src.CopyTo(dst);
                }
            }
            Directory.Delete(dir, true);
            return new CompleteMultipartUploadResponse();
        }

        public AbortMultipartUploadResponse AbortMultipartUpload(AbortMultipartUploadRequest request)
        {
            Directory.Delete(UploadDir(request.UploadId), true);
            return new AbortMultipartUploadResponse();
        }

        public void Dispose()
        {
        }
    }
}
