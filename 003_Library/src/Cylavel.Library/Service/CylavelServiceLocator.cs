/*
 * Process-wide singleton holding the platform, logger and tags services. It is created eagerly and
 * starts with a null-object logger, while Platform and Tags stay null until assigned.
 */
using Cylavel.Common;
using Cylavel.Library;

namespace Cylavel.Library.Service 
{
    public class CylavelServiceLocator : ICylavelService
    {
        private static CylavelServiceLocator _instance = new CylavelServiceLocator();

        public ICylavelPlatform Platform
        {
            get;
            set;
        }

        public ILogger Logger
        {
            get;
            set;
        }

        public ITagsManager Tags
        {
            get;
            set;
        }

        public static CylavelServiceLocator Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// Private, so Instance is the only object.
        /// </summary>
        private CylavelServiceLocator()
        {
            Logger = Cylavel.Common.Logger.NullLogger.Instance;
        }
    }
}
