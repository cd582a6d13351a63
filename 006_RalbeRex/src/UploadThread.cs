/*
 * Uploads a recorded video and its resource folder to Amazon S3, then confirms the upload with the
 * service. DoUpload reads the metadata XML for the video path and resource directory, pushes the
 * directory with TransferUtility and sends the video as a multipart upload in 5 MB parts. It then
 * posts a confirm request through the CloudBridge's REST client. Progress and the outcome reach
 * the caller only through spCallback, which receives a success flag, a percentage, and either the
 * result URL or an error text. The bucket, key, credentials and uploading flag live on the shared
 * CloudBridge, and the confirm step runs while holding the lock passed in at construction.
 */
using System;
using System.Threading;
using RestSharp;
using System.Xml;
using System.Windows;
using System.Net;
using Amazon.S3;
using Amazon.S3.Model;
using System.Collections.Generic;
using System.IO;
using Amazon.S3.Transfer;

namespace RalbeRex
{
    public class UploadThread
    {
        /// <summary>
        /// Supplies the credentials, bucket, key, REST client and logging; DoUpload also writes
        /// m_Url and clears uploading on it.
        /// </summary>
        CloudBridge m_cloud;
        UploadCallbackType spCallback;
        string m_meta;
        string m_user;
        string m_pass;
        UploadPerm m_perm;
        /// <summary>
        /// Set once the video size is known and read by the progress handler.
        /// </summary>
        int nTotalParts;
        /// <summary>
        /// Counts the parts whose progress event reached 100; only the handler increments it.
        /// </summary>
        int nPartsComplete;
        /// <summary>
        /// Passed in by the caller, so the confirm request runs only while no other holder of this
        /// lock is inside a locked block.
        /// </summary>
        private Object m_lock;

        public UploadThread(string meta, CloudBridge cloud, string user, string pass, UploadCallbackType cb, UploadPerm perm, Object sharedLock)
        {
            m_cloud = cloud;
            m_meta = meta;
            m_user = user;
            m_pass = pass;
            m_perm = perm;
            spCallback = cb;
            m_lock = sharedLock;
        }

        /// <summary>
        /// Turns one part's percentage into an overall one, all in integer arithmetic: each
        /// finished part is worth 100 divided by nTotalParts, plus the current part's share. With 4
        /// parts, one already done and the current part at 50, that gives 25 + 12 = 37. The total
        /// is computed before the finished-part count rises, so for 4 parts the last one at 100
        /// gives 75 + 25 = 100. That value is not passed on; 100 is sent only after the confirm
        /// request succeeds.
        /// </summary>
        void uploadRequest_UploadPartProgressEvent(object sender, UploadPartProgressArgs e)
        {
            int partProgressPercent = e.PercentDone;
            int totalProgressPercent = (nPartsComplete * 100 / nTotalParts) + (partProgressPercent / nTotalParts);
            m_cloud.AddLog("debug", "Upload Part Progress: " + partProgressPercent + "/100. Total Progress: " + totalProgressPercent);
            if (partProgressPercent == 100) {
                nPartsComplete += 1;
            }
            if (totalProgressPercent < 100) {
                spCallback(true, totalProgressPercent, null);
            }
        }

        /// <summary>
        /// Runs the whole upload synchronously. Each step logs through m_cloud, and failures are
        /// reported through spCallback with a false flag.
        /// </summary>
        public void DoUpload()
        {
            try {
                m_cloud.AddLog("debug", "DoUpload() call");

                // read the XML for the metadata to get the video file reference
                XmlDocument xmlDoc = new XmlDocument();

                try {
                    m_cloud.AddLog("debug", "DoUpload() loading metadata " + m_meta);
                    // A missing file is only logged, and the method goes on with an empty
                    // document, which then fails the OUTPUT_FILENAME check below. A parse error is
                    // reported at once with progress 1.
                    xmlDoc.Load(m_meta);
                } catch (System.IO.FileNotFoundException) {
                    m_cloud.AddLog("error", "DoUpload() Could not find metadata " + m_meta + "!");
                } catch (XmlException e) {
                    m_cloud.AddLog("error", "DoMetadata() Could not parse metadata " + m_meta + " error: " + e.Message);
                    spCallback(false, 1, "Error parsing metadata file!");
                    return;
                }

                // get the OUTPUT_FILENAME from metadata XML
                XmlNodeList filenames = xmlDoc.GetElementsByTagName("OUTPUT_FILENAME");
                XmlNodeList resources_dir = xmlDoc.GetElementsByTagName("Resources");

                // Only the first OUTPUT_FILENAME element is used. Failures at this stage report
                // progress 1, later ones 99.
                if (filenames.Count == 0) {
                    m_cloud.AddLog("error", "DoUpload() video file is missing!");
                    spCallback(false, 1, "OUTPUT_FILENAME missing.");
                    return;
                }
                String videoPath = filenames.Item(0).InnerText;
                // Takes the second attribute of the first Resources element; the metadata must
                // contain that element with at least two attributes.
                if (resources_dir.Count == 0 || resources_dir.Item(0).Attributes == null || resources_dir.Item(0).Attributes.Count < 2) {
                    m_cloud.AddLog("error", "DoUpload() Resources element is missing or incomplete!");
                    spCallback(false, 1, "Resources missing.");
                    m_cloud.uploading = false;
                    return;
                }
                String resDir = resources_dir.Item(0).Attributes[1].InnerText;

                // An empty value skips the resource upload; a relative path is resolved against
                // the process's current directory.
                if (!resDir.Equals("")) {
                    resDir = System.IO.Path.GetFullPath(resDir);
                }

                m_cloud.AddLog("debug", "DoUpload() video: " + videoPath + " resDir: " + resDir);

                // upload resources
                AmazonS3 client = new AmazonS3Client(m_cloud.m_accessKeyID, m_cloud.m_secretAccessKey);

                if (resDir != "") {
                    try {
                        var tx = new TransferUtility(client);
                        TransferUtilityUploadDirectoryRequest req = new TransferUtilityUploadDirectoryRequest();
                        req.Directory =  resDir;
                        req.BucketName = m_cloud.m_bucket;
                        // Resources go under the video key with its file name removed, so a key
                        // ending in folder/720p.mp4 yields the prefix folder/.
                        req.KeyPrefix = m_cloud.m_key.Replace("720p.mp4", "");
                        // When the bridge has a date value, it is attached to every uploaded
                        // object as x-amz-date metadata.
                        if (m_cloud.m_date != "") {
                            req.WithMetadata("x-amz-date", m_cloud.m_date);
                        }

                        m_cloud.AddLog("debug", "DoUpload() uploading resources.");
                        tx.UploadDirectory(req);
                        m_cloud.AddLog("debug", "DoUpload() resource upload complete.");
                    } catch (AmazonS3Exception e) {
                        m_cloud.AddLog("error", "DoUpload() exception while uploading resources: " + e.Message);
                        Console.WriteLine(e.Message, e.InnerException);
                    }
                }

                // Declared outside the try so the catch blocks can tell whether a multipart upload
                // was started and must be aborted.
                InitiateMultipartUploadRequest initiateRequest = null; 
                InitiateMultipartUploadResponse initResponse  = null;

                try {
                    m_cloud.AddLog("debug", "DoUpload() uploading video");

                    // Create a list to store the upload part responses.
                    List<UploadPartResponse> uploadResponses = new List<UploadPartResponse>();

                    // Setup information required to initiate the multipart upload.
                    initiateRequest = new InitiateMultipartUploadRequest()
                        .WithBucketName(m_cloud.m_bucket)
                        .WithKey(m_cloud.m_key);

                    // Initiate the upload.
                    initResponse = client.InitiateMultipartUpload(initiateRequest);

                    // Upload parts.
                    long contentLength = new FileInfo(videoPath).Length;
                    long partSize = 5242880; // 5MB (5*1024*1024)

                    // Rounded up so a shorter last part is counted: a 12 MB file of 12,582,912
                    // bytes gives 2.4, hence 3 parts.
                    nTotalParts = (int)Math.Ceiling((double)contentLength / (double)partSize);

                    m_cloud.AddLog("debug", "DoUpload() upload video in " + nTotalParts + " parts, " + partSize + " bytes each");

                    long filePosition = 0;
                    // Part numbers start at 1. The loop advances a whole part at a time and ends
                    // once the position reaches or passes the file length, so the 12 MB example
                    // reads from offsets 0, 5,242,880 and 10,485,760.
                    for (int i = 1; filePosition < contentLength; i++) {
                        UploadPartRequest uploadRequest = new UploadPartRequest().WithBucketName(m_cloud.m_bucket).WithKey(m_cloud.m_key).WithUploadId(initResponse.UploadId)
                                .WithPartNumber(i).WithPartSize(partSize).WithFilePosition(filePosition).WithFilePath(videoPath).WithTimeout(3600000);

                        // Each part gets its own handler subscription, and all of them feed the
                        // same counters.
                        uploadRequest.UploadPartProgressEvent +=
                           new EventHandler<UploadPartProgressArgs>(uploadRequest_UploadPartProgressEvent);

                        m_cloud.AddLog("debug", "DoUpload() uploading part " + i);

                        // Add each part's response to the list of responses.
                        uploadResponses.Add(client.UploadPart(uploadRequest));

                        filePosition += partSize;
                    }

                    // Setup to complete the upload.
                    CompleteMultipartUploadRequest completeRequest = new CompleteMultipartUploadRequest().WithBucketName(m_cloud.m_bucket).WithKey(m_cloud.m_key)
                        .WithUploadId(initResponse.UploadId).WithPartETags(uploadResponses);

                    // Complete the upload.
                    m_cloud.AddLog("debug", "DoUpload() completing multipart video upload");
                    // The collected part responses supply the ETags S3 needs to join the parts in
                    // order. Until this call succeeds, S3 holds the parts under the upload id
                    // rather than as an object under the key.
                    client.CompleteMultipartUpload(completeRequest);
                } catch (AmazonS3Exception e) {
                    m_cloud.AddLog("error", "DoUpload() S3 exception: " + e.Message + " " + e.ErrorCode);

                    // Aborting releases the parts already stored; if the abort itself fails, that
                    // is logged and otherwise ignored.
                    if (initResponse != null) {
                        try {
                            m_cloud.AddLog("debug", "DoUpload() attempting to abort multipart upload");
                            AbortMultipartUploadRequest abortMPURequest = new AbortMultipartUploadRequest().WithBucketName(m_cloud.m_bucket).WithKey(m_cloud.m_key).WithUploadId(
                                        initResponse.UploadId);
                            client.AbortMultipartUpload(abortMPURequest);
                        } catch (Exception ex) {
                            m_cloud.AddLog("error", "DoUpload() exception while attempting to abort mp upload: " + ex.Message);
                        }
                    }

                    // The message text picks the explanation shown to the user. Retry exhaustion
                    // appears as low bandwidth and a request-time difference as a wrong clock;
                    // anything else shows the raw message, code and stack trace.
                    if (e.Message.Contains("Maximum number of retry attempts")) {
                        spCallback(false, 99, "Your network bandwidth is too low. Please check your network settings and try again.");
                    }   else if (e.Message.Contains("difference between the request time")) {
                        m_cloud.AddLog("error", "DoUpload() detected S3 time/date slew exception.");
                        spCallback(false, 99, "The computer date/time appears to be incorrect. Please verify that your date and time are correct and upload again.");
                    }   else {
                        spCallback(false, 99, e.Message + " " + e.ErrorCode + " " + e.StackTrace);
                    }

                    m_cloud.uploading = false;

                    return;
                } catch (Exception e) {
                    m_cloud.AddLog("error", "DoUpload() exception: " + e.Message);

                    if (initResponse != null) {
                        try {
                            m_cloud.AddLog("debug", "DoUpload() attempting to abort multipart upload");
                            AbortMultipartUploadRequest abortMPURequest = new AbortMultipartUploadRequest().WithBucketName(m_cloud.m_bucket).WithKey(m_cloud.m_key).WithUploadId(
                                        initResponse.UploadId);
                            client.AbortMultipartUpload(abortMPURequest);
                        } catch (Exception ex) {
                            m_cloud.AddLog("error", "DoUpload() exception while attempting to abort mp upload: " + ex.Message);
                        }
                    }

                    spCallback(false, 99, e.Message + " " + e.StackTrace);
                    m_cloud.uploading = false;
                    return;
                }

                // The confirm request is posted to the resource named by the bridge's confirm id,
                // with the program version as a parameter.
                RestRequest request = new RestRequest(Method.POST);
                request.AddParameter("version", Properties.Resources.version);
                request.Resource = m_cloud.m_confirmId;
                
                // Permission codes sent to the server are public 0, private 1 and domain 2; any
                // other value is sent as private.
                switch(m_perm)
                {
                    case UploadPerm.UPLOAD_DOMAIN:
                        request.AddParameter("perm", 2);
                        break;
                    case UploadPerm.UPLOAD_PUBLIC:
                        request.AddParameter("perm", 0);
                        break;
                    case UploadPerm.UPLOAD_PRIVATE:
                    default:
                        request.AddParameter("perm", 1);
                        break;
                }

                m_cloud.AddLog("debug", "DoUpload() executing confirm request with perm: " + m_perm);

                // The lock covers the request and its handling, so the result callback and the
                // clearing of uploading both happen before another holder can proceed.
                lock (m_lock) {
                    IRestResponse response = m_cloud.m_client.Execute(request);
                    m_cloud.AddLog("debug", "DoUpload() Uploaded " + nPartsComplete + " parts, expected " + nTotalParts + " parts...");
                    // RestSharp reports a status code of 0 when no HTTP response arrived, so this
                    // is shown as a connection failure.
                    if (response.StatusCode == 0) {
                        spCallback(false, 99, "Can't connect to Streamora. Check your network settings and try again.");
                    } else if (response.StatusCode == HttpStatusCode.OK) {
                        // check XML response message to make sure upload succeeded
                        m_cloud.AddLog("debug", "DoUpload() confirm request OK");
                        ResponseParser rp = new ResponseParser();
                        // The reply body is flattened into name/value pairs, and both url and
                        // status must be present.
                        Dictionary<string, string> pairs = rp.ProcessXML(response.Content.ToString());

                        String status = null;

                        // If url is missing, status stays null, so only the failure from the catch
                        // is sent. If url exists but status does not, m_Url is still updated
                        // before that same single failure.
                        try {
                            m_cloud.m_Url = pairs["url"];
                            status = pairs["status"];
                        } catch (KeyNotFoundException e) {
                            m_cloud.AddLog("error", "DoUpload() confirm request exception: " + e.Message);
                            spCallback(false, 99, "Failure message: " + response.Content);
                        }

                        // Any status other than "SUCCESS" is reported as a failure.
                        if (status == "SUCCESS") {
                            spCallback(true, 100, m_cloud.m_Url);
                        } else if (status != null) {
                            spCallback(false, 99, "Failure message: " + response.Content);
                        }
                    } else {
                        m_cloud.AddLog("error", "DoUpload() confirm request not OK, status: " + response.StatusCode);
                        spCallback(false, 99, "Failure message: " + response.Content);
                    }

                    // Cleared on every path through the confirm step, after the final callback.
                    m_cloud.uploading = false;
                }
            } catch (ThreadAbortException) {
                spCallback(false, 99, "Thread was being aborted");
            }
        }
    }
}
