// Stand-in for the AWS SDK for .NET v1 S3 request/response classes (Amazon.S3.Model) that
// UploadThread chains with their With* methods.
using System;
using System.Collections.Generic;

namespace Amazon.S3.Model
{
    public class InitiateMultipartUploadRequest
    {
        public string BucketName { get; set; }
        public string Key { get; set; }

        public InitiateMultipartUploadRequest WithBucketName(string bucketName) { BucketName = bucketName; return this; }
        public InitiateMultipartUploadRequest WithKey(string key) { Key = key; return this; }
    }

    public class InitiateMultipartUploadResponse
    {
        public string UploadId { get; set; }
    }

    public class UploadPartProgressArgs : EventArgs
    {
        public int PercentDone { get; private set; }

        public UploadPartProgressArgs(int percentDone)
        {
            PercentDone = percentDone;
        }
    }

    public class UploadPartRequest
    {
        public string BucketName { get; set; }
        public string Key { get; set; }
        public string UploadId { get; set; }
        public int PartNumber { get; set; }
        public long PartSize { get; set; }
        public long FilePosition { get; set; }
        public string FilePath { get; set; }
        public int Timeout { get; set; }

        public event EventHandler<UploadPartProgressArgs> UploadPartProgressEvent;

        public UploadPartRequest WithBucketName(string bucketName) { BucketName = bucketName; return this; }
        public UploadPartRequest WithKey(string key) { Key = key; return this; }
        public UploadPartRequest WithUploadId(string uploadId) { UploadId = uploadId; return this; }
        public UploadPartRequest WithPartNumber(int partNumber) { PartNumber = partNumber; return this; }
        public UploadPartRequest WithPartSize(long partSize) { PartSize = partSize; return this; }
        public UploadPartRequest WithFilePosition(long filePosition) { FilePosition = filePosition; return this; }
        public UploadPartRequest WithFilePath(string filePath) { FilePath = filePath; return this; }
        public UploadPartRequest WithTimeout(int timeout) { Timeout = timeout; return this; }

        internal void OnProgress(int percent)
        {
            UploadPartProgressEvent?.Invoke(this, new UploadPartProgressArgs(percent));
        }
    }

    /// <summary>
    /// Holds only the part number, unlike the SDK's response, which also carries the part's ETag
    /// that S3 uses to complete the upload.
    /// </summary>
    public class UploadPartResponse
    {
        public int PartNumber { get; set; }
    }

    public class CompleteMultipartUploadRequest
    {
        public string BucketName { get; set; }
        public string Key { get; set; }
        public string UploadId { get; set; }
        public List<UploadPartResponse> PartETags { get; } = new List<UploadPartResponse>();

        public CompleteMultipartUploadRequest WithBucketName(string bucketName) { BucketName = bucketName; return this; }
        public CompleteMultipartUploadRequest WithKey(string key) { Key = key; return this; }
        public CompleteMultipartUploadRequest WithUploadId(string uploadId) { UploadId = uploadId; return this; }
        public CompleteMultipartUploadRequest WithPartETags(IEnumerable<UploadPartResponse> responses) { PartETags.AddRange(responses); return this; }
    }

    public class CompleteMultipartUploadResponse
    {
    }

    public class AbortMultipartUploadRequest
    {
        public string BucketName { get; set; }
        public string Key { get; set; }
        public string UploadId { get; set; }

        public AbortMultipartUploadRequest WithBucketName(string bucketName) { BucketName = bucketName; return this; }
        public AbortMultipartUploadRequest WithKey(string key) { Key = key; return this; }
        public AbortMultipartUploadRequest WithUploadId(string uploadId) { UploadId = uploadId; return this; }
    }

    public class AbortMultipartUploadResponse
    {
    }
}
