/*
 * Base for services that are not Unity objects. It holds the ready flag and takes the name from
 * the runtime type, and it passes the duplicate check to a shared ServiceHelper. Subclasses
 * declare the ready and failed events.
 */
namespace TellaDor.Services
{
    public abstract class AbstractService : IService
    {
        protected const string SERVICE_INITIALIZED_TWICE_ERRMSG = "Service {0} has been instanced twice";

        private readonly ServiceHelper serviceHelper;

        protected AbstractService(ServiceHelper serviceHelper)
        {
            this.serviceHelper = serviceHelper;
        }

        public abstract event ServiceReady OnServiceReady;
        public abstract event ServiceInitializationFailed OnServiceFailed;

        public virtual string ServiceName
        {
            get { return GetType().ToString(); }
        }

        public bool IsServiceReady { get; protected set; }

        /// <summary>
        /// True when the helper already holds a different, ready instance of this runtime type;
        /// otherwise this instance is registered.
        /// </summary>
        protected bool CheckInstance()
        {
            return serviceHelper.CheckInstance(this);
        }
    }
}
