/*
 * Keeps a record of which check and lane pairs have already had an image requested over the YLane
 * image service, so that each pair is requested only once while its entry is kept. RequestImage
 * checks the ids and looks up that record. Only for a pair not yet seen does it cancel any request
 * the image service reports as current, forget all entries for that check, start the download
 * against the redundancy service's server, and store the request time. Exceptions raised while
 * doing this are logged and not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelteBex;
using ZallenixYLane;

namespace RendaTro
{
    public class YLaneInterface
    {
        public YLaneInterface(ILogWriter deb, ZallenixYLane.ZallenixYLane imageService, RedundancyClientApp redundancyService)
        {
            if (deb == null)
            {
                throw new ArgumentNullException("deb");
            }
            if (imageService == null)
            {
                throw new ArgumentNullException("imageService");
            }
            if (redundancyService == null)
            {
                throw new ArgumentNullException("redundancyService");
            }

            Debug = deb;
            mImageService = imageService;
            mRedundancyService = redundancyService;
        }

        /// <summary>
        /// Request an image to be sent from the check identified by checkId via the YLane system. 
        /// </summary>
        public void RequestImage(int checkId, int laneId)
        {
            Debug.WriteFunctionStart("RequestImage", checkId, laneId);
            try
            {
                try
                {
                    // A zero in either id counts as invalid, so nothing is cancelled, requested or
                    // recorded.
                    if (checkId == 0 || laneId == 0)
                    {
                        Debug.Write(LogSeverityLevel.Error, "Request Image called with invalid parameters.");
                        return;
                    }

                    if (!AlreadyRequestedImage(checkId, laneId))
                    {
                        // This must run before BeginImageDownload, or the entry that call adds for
                        // this check would be removed straight away.
                        CheckCurrentRequest(checkId);
                        BeginImageDownload(checkId, laneId);
                        return;
                    }

                    Debug.Write("Already requested image for check {0} on lane {1}.", checkId, laneId);
                }
                catch (Exception exp)
                {
                    Debug.WriteException("RequestImage", exp);
                }
            }
            finally
            {
                Debug.WriteFunctionEnd("RequestImage");
            }
        }

        /// <summary>
        /// Cancel the current image request, if there is one, and forget the earlier 
        /// requests made for this check. 
        /// </summary>
        private void CheckCurrentRequest(int checkId)
        {
            int chkId;
            int laneId;
            // The out values are not used; only the boolean result decides the cancel, and it
            // cancels whatever is current even if it belongs to another check.
            if (mImageService.GetCurrentRequestInfo(out chkId, out laneId))
            {
                mImageService.CancelCurrentRequest();
            }

            // ToList copies the matching keys first, because removing entries while enumerating
            // the dictionary's Keys would throw. With entries (5,1), (5,2) and (7,1), checkId 5
            // leaves only (7,1).
            foreach (var key in mImageRequests.Keys.Where(x => x.CheckId == checkId).ToList())
            {
                mImageRequests.Remove(key);
            }
        }

        /// <summary>
        /// Request an image over YLane.
        /// </summary>
        private void BeginImageDownload(int checkId, int laneId)
        {
            this.Debug.WriteFunctionStart("BeginImageDownload", checkId, laneId);
            // The server is read again on each request rather than cached.
            var serverUrl = this.mRedundancyService.Server;
            this.mImageService.HandleYLaneImageForNewCar(serverUrl, checkId, laneId);
            YLaneImageRequestKey key = new YLaneImageRequestKey(checkId, laneId);
            // The indexer overwrites any existing entry instead of throwing on a duplicate key.
            this.mImageRequests[key] = System.DateTime.Now;
            this.Debug.WriteFunctionEnd("BeginImageDownload");
        }

        private bool AlreadyRequestedImage(int checkId, int laneId)
        {
            this.Debug.WriteFunctionStart("AlreadyRequestedImage", checkId, laneId);
            YLaneImageRequestKey key = new YLaneImageRequestKey(checkId, laneId);
            if (this.mImageRequests.ContainsKey(key))
            {
                System.DateTime time = this.mImageRequests[key];
                // ToShortTimeString logs only the time of day, not the date.
                Debug.Write("Image for check {0} on lane {1} was requested at {2}", checkId, laneId, time.ToShortTimeString());
                return this.Debug.WriteFunctionReturning<bool>("AlreadyRequestedImage", true);
            }
            return this.Debug.WriteFunctionReturning<bool>("AlreadyRequestedImage", false);
        }

        /// <summary>
        /// Value key for the request dictionary: two instances with the same ids compare equal, so
        /// a key built fresh for a lookup finds the stored one.
        /// </summary>
        private class YLaneImageRequestKey
        {
            private int mCheckId;
            private int mLaneId;

            public YLaneImageRequestKey(int checkId, int laneId)
            {
                this.CheckId = checkId;
                this.LaneId = laneId;
            }

            public int CheckId
            {
                get { return this.mCheckId; }
                set { this.mCheckId = value; }
            }

            /// <summary>
            /// Although private, LaneId is still readable on the other instance inside Equals,
            /// because both are the same type.
            /// </summary>
            private int LaneId
            {
                get { return this.mLaneId; }
                set { this.mLaneId = value; }
            }

            public override bool Equals(object o)
            {
                YLaneImageRequestKey key = o as YLaneImageRequestKey;
                if (key == null)
                {
                    return false;
                }
                return key.LaneId == this.LaneId && key.CheckId == this.CheckId;
            }

            public override int GetHashCode()
            {
                // Equal keys always hash alike, but XOR also makes (3,5) and (5,3) both give 6;
                // Equals then tells such keys apart.
                return CheckId ^ LaneId;
            }
        }

        private readonly ILogWriter Debug;
        private readonly ZallenixYLane.ZallenixYLane mImageService;
        private readonly RedundancyClientApp mRedundancyService;
        /// <summary>
        /// Maps each requested check and lane pair to the local time it was last requested.
        /// </summary>
        private readonly IDictionary<YLaneImageRequestKey, System.DateTime> mImageRequests = new Dictionary<YLaneImageRequestKey, System.DateTime>();
    }
}
