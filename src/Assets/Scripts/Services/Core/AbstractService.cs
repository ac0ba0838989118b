namespace TellaDor.Services
{
    /// <summary>
    /// The base of the services that are plain objects made by the container: a subclass takes the ServiceHelper in its
    /// constructor, declares its events (<c>public override event ServiceReady OnServiceReady;</c>) and sets IsServiceReady
    /// when it is ready.
    /// </summary>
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

        /// <summary>True when another instance of this service's type is initialized already: the service is instanced twice.</summary>
        protected bool CheckInstance()
        {
            return serviceHelper.CheckInstance(this);
        }
    }
}
