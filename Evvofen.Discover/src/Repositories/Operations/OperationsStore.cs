using Evvofen.Discover.Operations;
using Evvofen.Discover.Operations.Configuration;
using Evvofen.Discover.ViewModels;
using System;
using System.Collections.Generic;

namespace Evvofen.Discover.Repositories.Operations
{
    /// <summary>
    /// Concrete implementation of the IOperationsStore interface.
    /// </summary>
    public class OperationsStore : IOperationsStore
    {
        /// <summary>
        /// Lazily instantiated CollectKey operation.
        /// </summary>
        Lazy<CollectKey> _collectKey;

        /// <summary>
        /// Lazily instantiated DeleteKeys operation.
        /// </summary>
        Lazy<DeleteKeys> _deleteKeys;

        /// <summary>
        /// Lazily instantiated DeviceLog operation.
        /// </summary>
        Lazy<DevicesLog> _deviceLog;

        /// <summary>
        /// Lazily instantiated ImportConfig operation.
        /// </summary>
        Lazy<ImportConfig> _importConfigOperation;

        /// <summary>
        /// Lazily instantiated Locate operation.
        /// </summary>
        Lazy<Locate> _locate;

        /// <summary>
        /// Collection of all available operations.
        /// </summary>
        IDiscoverOperation[] _operations;

        /// <summary>
        /// Lazily instantiated Reboot operation.
        /// </summary>
        Lazy<Reboot> _reboot;

        /// <summary>
        /// Lazily instantiated RefreshProperties operation.
        /// </summary>
        Lazy<RefreshProperties> _refreshPropertiesOperation;

        /// <summary>
        /// Lazily instantiated ResetToFactoryDefaults operation.
        /// </summary>
        Lazy<ResetToFactoryDefaults> _resetToFactoryOperation;

        /// <summary>
        /// Lazily instantiated SetNetWorkProperties operation.
        /// </summary>
        Lazy<SetNetworkProperties> _setNetworkPropertiesOperation;

        /// <summary>
        /// Lazily instantiated SetUsenameAndPassword operation.
        /// </summary>
        Lazy<SetUsernameAndPassword> _setUsernameAndPassword;

        /// <summary>
        /// Lazily instantiated Update Firmware operation.
        /// </summary>
        Lazy<UpdateFirmware> _updateFirmwareOperation;

        /// <summary>
        /// Lazily instantiated WebConfigure operation.
        /// </summary>
        Lazy<Evvofen.Discover.Operations.WebConfigure> _webConfigure;

        /// <summary>
        /// CollectKey operation.
        /// </summary>
        public CollectKey CollectKeyOperation
        {
            get
            {
                // Every getter throws until InitializeOperations has run. The first read of Value
                // builds the operation and caches it, so later reads return the same instance.
                return _collectKey?.Value ?? throw new InvalidOperationException("Call InitializeOperations first");
            }
        }

        /// <summary>
        /// DeleteKeys operation.
        /// </summary>
        public DeleteKeys DeleteKeysOperation
        {
            get
            {
                return _deleteKeys?.Value ?? throw new InvalidOperationException("Call InitializeOperations first");
            }
        }

        /// <summary>
        /// DeviceLog operation.
        /// </summary>
        public DevicesLog DeviceLogOperation
        {
            get
            {
                return _deviceLog?.Value ?? throw new InvalidOperationException("Call InitializeOperations first");
            }
        }

        /// <summary>
        /// ImportConfig operation.
        /// </summary>
        public ImportConfig ImportConfigOperation
        {
            get
            {
                return _importConfigOperation?.Value ?? throw new InvalidOperationException("Call InitializeOperations first");
            }
        }

        /// <summary>
        /// Locate operation.
        /// </summary>
        public Locate LocateOperation
        {
            get
            {
                return _locate?.Value ?? throw new InvalidOperationException("Call InitializeOperations first");
            }
        }

        /// <summary>
        /// All operations.
        /// </summary>
        public IEnumerable<IDiscoverOperation> Operations
        {
            get
            {
                return _operations ?? throw new InvalidOperationException("Call InitializeOperations first");
            }
        }

        /// <summary>
        /// Reboot operation.
        /// </summary>
        public Reboot RebootOperation
        {
            get
            {
                return _reboot?.Value ?? throw new InvalidOperationException("Call InitializeOperations first");
            }
        }

        /// <summary>
        /// RefreshProperties operation.
        /// </summary>
        public RefreshProperties RefreshPropertiesOperation
        {
            get
            {
                return _refreshPropertiesOperation?.Value ?? throw new InvalidOperationException("Call InitializeOperations first");
            }
        }

        /// <summary>
        /// ResetToFactoryDefaults operation.
        /// </summary>
        public ResetToFactoryDefaults ResetToFactoryDefaultsOperation
        {
            get
            {
                return _resetToFactoryOperation?.Value ?? throw new InvalidOperationException("Call InitializeOperations first");
            }
        }

        /// <summary>
        /// SetNetworkProperties operation.
        /// </summary>
        public SetNetworkProperties SetNetworkPropertiesOperation
        {
            get
            {
                return _setNetworkPropertiesOperation?.Value ?? throw new InvalidOperationException("Call InitializeOperations first");
            }
        }

        /// <summary>
        /// SetUsernameAndpassword operation.
        /// </summary>
        public SetUsernameAndPassword SetUsernameAndPasswordOperation
        {
            get
            {
                return _setUsernameAndPassword?.Value ?? throw new InvalidOperationException("Call InitializeOperations first");
            }
        }

        /// <summary>
        /// UpdateFirmware operation.
        /// </summary>
        public UpdateFirmware UpdateFirmwareOperation
        {
            get
            {
                return _updateFirmwareOperation?.Value ?? throw new InvalidOperationException("Call InitializeOperations first");
            }
        }

        /// <summary>
        /// WebConfigure operation.
        /// </summary>
        public WebConfigure WebConfigureOperation
        {
            get
            {
                return _webConfigure?.Value ?? throw new InvalidOperationException("Call InitializeOperations first");
            }
        }

        /// <summary>
        /// Initializes all operations.
        /// Must be called before accessing Operations or any single operation.
        /// </summary>
        /// <param name="operableDevices"></param>
        public void InitializeOperations(IObservable<IEnumerable<DeviceViewModel>> operableDevices)
        {
            // All operations share the one operableDevices stream passed in here. Calling this
            // method again creates new Lazy wrappers, so new instances are built and the earlier
            // ones are dropped from the store.
            _setNetworkPropertiesOperation = new Lazy<SetNetworkProperties>(() => new SetNetworkProperties(operableDevices));
            _refreshPropertiesOperation = new Lazy<RefreshProperties>(() => new RefreshProperties(operableDevices));
            _updateFirmwareOperation = new Lazy<UpdateFirmware>(() => new UpdateFirmware(operableDevices));
            _importConfigOperation = new Lazy<ImportConfig>(() => new ImportConfig(operableDevices));
            _resetToFactoryOperation = new Lazy<ResetToFactoryDefaults>(() => new ResetToFactoryDefaults(operableDevices));
            _webConfigure = new Lazy<Evvofen.Discover.Operations.WebConfigure>(() => new Evvofen.Discover.Operations.WebConfigure(operableDevices));
            _reboot = new Lazy<Reboot>(() => new Reboot(operableDevices));
            _deviceLog = new Lazy<DevicesLog>(() => new DevicesLog(operableDevices));
            _locate = new Lazy<Locate>(() => new Locate(operableDevices));
            _deleteKeys = new Lazy<DeleteKeys>(() => new DeleteKeys(operableDevices));
            _setUsernameAndPassword = new Lazy<SetUsernameAndPassword>(() => new SetUsernameAndPassword(operableDevices));
            _collectKey = new Lazy<CollectKey>(() => new CollectKey(operableDevices));

            // Building this array reads every Value, so all twelve operations are constructed here
            // and none are deferred. The array order sets the order in which Operations enumerates
            // them.
            _operations = new IDiscoverOperation[]
            {
                WebConfigureOperation,
                RefreshPropertiesOperation,
                DeviceLogOperation,
                UpdateFirmwareOperation,
                LocateOperation,
                ImportConfigOperation,
                SetUsernameAndPasswordOperation,
                RebootOperation,
                CollectKeyOperation,
                DeleteKeysOperation,
                ResetToFactoryDefaultsOperation,
                SetNetworkPropertiesOperation
            };
        }
    }
}
