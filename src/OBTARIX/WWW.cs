/*
 * Wraps Unity's WWW so that only one request runs at a time. Get, Post and Download take a lock
 * and start a request, and they return null while the lock is held. Callers poll IsLocked and
 * _www. ReleaseLock clears the request and marks it as releasable. Update frees the lock once the
 * request is gone, has failed, or is done after release.
 */
namespace OBTARIX
{
    public class WWW : SingletonGameObjectBase<WWW>
    {
        private bool _lock = false;
        private bool _releaseLock = false;

        public bool IsLocked()
        {
            return _lock;
        }

        public void GetLock()
        {
            // Resetting _releaseLock here means a finished request keeps the lock until its owner
            // calls ReleaseLock.
            _lock = true;
            _releaseLock = false;
        }

        public void ReleaseLock()
        {
            _www = null;
            _releaseLock = true;
        }

        public UnityEngine.WWW _www
        {
            get;
            private set;
        }
        
        private void Update()
        {
            // An error or a missing request frees the lock at once, without waiting for
            // ReleaseLock.
            if (_lock)
            {
                if (_www != null)
                {
                    if (_www.error == null)
                    {
                        if (_www.isDone && _releaseLock)
                        {
                            _lock = false;
                        }
                    }
                    else
                    {
                        _lock = false;
                    }
                }
                else
                {
                    _lock = false;
                }
            }
        }


        /// <summary>
        /// Returns null while another request holds the lock.
        /// </summary>
        public UnityEngine.WWW Get(string url)
        {
            if (_lock == false)
            {
                GetLock();

                _www = new UnityEngine.WWW(url);

                return _www;
            }
            return null;
        }

        public UnityEngine.WWW Post(string url, string field, string value)
        {
            if (_lock == false)
            {
                GetLock();

                UnityEngine.WWWForm form = new UnityEngine.WWWForm();
                form.AddField(field, value);

                _www = new UnityEngine.WWW(url, form);

                return _www;
            }
            return null;
        }

        public UnityEngine.WWW Download(string url)
        {
            if (_lock == false)
            {
                GetLock();

                _www = new UnityEngine.WWW(url);

                return _www;
            }
            return null;
        }
    }
}
