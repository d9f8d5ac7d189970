/*
 * Holds the single repository that stores the agent's managed objects, converting incoming
 * contract objects into SharpSnmpLib pipeline objects and back. Add and Edit look at the runtime
 * type of a ManagedObject: a single object becomes a ScalarObject, while an unbounded table or a
 * bounded table of one to ten columns becomes a GenericTableObject. The result is handed to the
 * inherited Add or Edit. Delete and Get take a dotted object id string and wrap it in an
 * ObjectIdentifier. The test-facing interface sends writes down the same conversion path and turns
 * stored objects back into ManagedObjects on reads.
 */
using SnmpAgent.Library.Contracts;
using SnmpAgent.Library.Contracts.Management;
using SnmpAgentLibrary.Management.Extensions;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Pipeline;

namespace SnmpAgentLibrary.Management
{
    public sealed class ManagedObjectRepository : GenericObjectRepository, IManageableRepository, ITestableRepository
    {
        /// <summary>
        /// Created lazily by Create under the lock and never reset afterwards.
        /// </summary>
        private static ManagedObjectRepository Instance;
        /// <summary>
        /// Guards the null check and the assignment, so two concurrent first calls cannot each
        /// build an instance.
        /// </summary>
        private static object SingletonEnforcementLock = new object();

        /// <summary>
        /// Create the singleton object of the repository which controls access to the managed objects
        /// </summary>
        /// <returns>The managed object repository object</returns>
        public static ManagedObjectRepository Create()
        {
            lock (SingletonEnforcementLock)
            {
                if (Instance == null)
                {
                    Instance = new ManagedObjectRepository();
                }
            }

            // Read after the lock is released; once set, Instance never changes, so this returns
            // the object created here or on an earlier call.
            return Instance; 
        }

        /// <summary>
        /// Private constructor of the managed object repository
        /// </summary>
        private ManagedObjectRepository()
        {}

        #region IManageableRepository Members

        /// <summary>
        /// Picks the conversion from the runtime type of the incoming object and returns the
        /// inherited Add's status unchanged.
        /// </summary>
        RepositoryStatus IManageableRepository.Add(ManagedObject originalObject)
        {
            // Every branch below reassigns status; this is only its starting value.
            RepositoryStatus status = 0;
            if (originalObject is SingleManagedObject)
            {
                //is a single object, so fill the properties of the scalar object
                ScalarObject convertedObject = (originalObject as SingleManagedObject).ToScalarObject();

                status = this.Add(convertedObject);
            }
            else if (originalObject is UnboundTableManagedObject)
            {
                //is a table, so fill the list properties 
                GenericTableObject convertedObject = (originalObject as UnboundTableManagedObject).ToTableObject();

                status = this.Add(convertedObject);
            }
            else
            {
                //is a bounded table, so fill the list properties
                GenericTableObject convertedObject = null;
                // Bounded tables are generic over their row type, so each row class needs its own
                // test. The integer passed to ToTableObject follows the row type; for example,
                // TableManagedObject<ThreeColumnRow> passes 3. A new row type needs a branch here
                // and another in Edit.
                if (originalObject is TableManagedObject<OneColumnRow>)
                {
                    convertedObject = (originalObject as TableManagedObject<OneColumnRow>).ToTableObject<OneColumnRow>(1);
                }
                else if (originalObject is TableManagedObject<TwoColumnRow>)
                {
                    convertedObject = (originalObject as TableManagedObject<TwoColumnRow>).ToTableObject<TwoColumnRow>(2);
                }
                else if (originalObject is TableManagedObject<ThreeColumnRow>)
                {
                    convertedObject = (originalObject as TableManagedObject<ThreeColumnRow>).ToTableObject<ThreeColumnRow>(3);
                }
                else if (originalObject is TableManagedObject<FourColumnRow>)
                {
                    convertedObject = (originalObject as TableManagedObject<FourColumnRow>).ToTableObject<FourColumnRow>(4);
                }
                else if (originalObject is TableManagedObject<FiveColumnRow>)
                {
                    convertedObject = (originalObject as TableManagedObject<FiveColumnRow>).ToTableObject<FiveColumnRow>(5);
                }
                else if (originalObject is TableManagedObject<SixColumnRow>)
                {
                    convertedObject = (originalObject as TableManagedObject<SixColumnRow>).ToTableObject<SixColumnRow>(6);
                }
                else if (originalObject is TableManagedObject<SevenColumnRow>)
                {
                    convertedObject = (originalObject as TableManagedObject<SevenColumnRow>).ToTableObject<SevenColumnRow>(7);
                }
                else if (originalObject is TableManagedObject<EightColumnRow>)
                {
                    convertedObject = (originalObject as TableManagedObject<EightColumnRow>).ToTableObject<EightColumnRow>(8);
                }
                else if (originalObject is TableManagedObject<NineColumnRow>)
                {
                    convertedObject = (originalObject as TableManagedObject<NineColumnRow>).ToTableObject<NineColumnRow>(9);
                }
                else if (originalObject is TableManagedObject<TenColumnRow>)
                {
                    convertedObject = (originalObject as TableManagedObject<TenColumnRow>).ToTableObject<TenColumnRow>(10);
                }

                status = this.Add(convertedObject);
            }

            return status;
        }

        /// <summary>
        /// Mirrors Add step for step, with the same type tests and column counts, but passes the
        /// converted object to the inherited Edit. Any change to the type list must be made in both
        /// methods.
        /// </summary>
        RepositoryStatus IManageableRepository.Edit(ManagedObject originalObject)
        {
            RepositoryStatus status = 0;
            if (originalObject is SingleManagedObject)
            {
                //is a single object, so fill the properties of the scalar object
                ScalarObject convertedObject = (originalObject as SingleManagedObject).ToScalarObject();

                status = this.Edit(convertedObject);
            }
            else if (originalObject is UnboundTableManagedObject)
            {
                //is a table, so fill the list properties 
                GenericTableObject convertedObject = (originalObject as UnboundTableManagedObject).ToTableObject();

                status = this.Edit(convertedObject);
            }
            else
            {
                //is a bounded table, so fill the list properties
                GenericTableObject convertedObject = null;
                if (originalObject is TableManagedObject<OneColumnRow>)
                {
                    convertedObject = (originalObject as TableManagedObject<OneColumnRow>).ToTableObject<OneColumnRow>(1);
                }
                else if (originalObject is TableManagedObject<TwoColumnRow>)
                {
                    convertedObject = (originalObject as TableManagedObject<TwoColumnRow>).ToTableObject<TwoColumnRow>(2);
                }
                else if (originalObject is TableManagedObject<ThreeColumnRow>)
                {
                    convertedObject = (originalObject as TableManagedObject<ThreeColumnRow>).ToTableObject<ThreeColumnRow>(3);
                }
                else if (originalObject is TableManagedObject<FourColumnRow>)
                {
                    convertedObject = (originalObject as TableManagedObject<FourColumnRow>).ToTableObject<FourColumnRow>(4);
                }
                else if (originalObject is TableManagedObject<FiveColumnRow>)
                {
                    convertedObject = (originalObject as TableManagedObject<FiveColumnRow>).ToTableObject<FiveColumnRow>(5);
                }
                else if (originalObject is TableManagedObject<SixColumnRow>)
                {
                    convertedObject = (originalObject as TableManagedObject<SixColumnRow>).ToTableObject<SixColumnRow>(6);
                }
                else if (originalObject is TableManagedObject<SevenColumnRow>)
                {
                    convertedObject = (originalObject as TableManagedObject<SevenColumnRow>).ToTableObject<SevenColumnRow>(7);
                }
                else if (originalObject is TableManagedObject<EightColumnRow>)
                {
                    convertedObject = (originalObject as TableManagedObject<EightColumnRow>).ToTableObject<EightColumnRow>(8);
                }
                else if (originalObject is TableManagedObject<NineColumnRow>)
                {
                    convertedObject = (originalObject as TableManagedObject<NineColumnRow>).ToTableObject<NineColumnRow>(9);
                }
                else if (originalObject is TableManagedObject<TenColumnRow>)
                {
                    convertedObject = (originalObject as TableManagedObject<TenColumnRow>).ToTableObject<TenColumnRow>(10);
                }

                status = this.Edit(convertedObject);
            }

            return status;
        }

        RepositoryStatus IManageableRepository.Delete(string objectId)
        {
            // The dotted id string is wrapped in a SharpSnmpLib ObjectIdentifier before the
            // inherited Delete runs.
            return this.Delete(new ObjectIdentifier(objectId));
        }

        #endregion

        #region ITestableRepository Members

        /// <summary>
        /// Explicit interface members can be reached only through the interface type, hence the
        /// cast. Test writes therefore go through exactly the same conversions as service calls.
        /// </summary>
        RepositoryStatus ITestableRepository.Add(ManagedObject obj)
        {
            return ((IManageableRepository)this).Add(obj);
        }

        RepositoryStatus ITestableRepository.Edit(ManagedObject obj)
        {
            return ((IManageableRepository)this).Edit(obj);
        }

        RepositoryStatus ITestableRepository.Delete(string objectId)
        {
            return ((IManageableRepository)this).Delete(objectId);
        }

        /// <summary>
        /// Goes straight to the inherited DeleteAll with no conversion.
        /// </summary>
        RepositoryStatus ITestableRepository.DeleteAll()
        {
            return this.DeleteAll();
        }

        /// <summary>
        /// Looks the object up by identifier and converts it back into a contract object, depending
        /// on whether it is a scalar or a table.
        /// </summary>
        ManagedObject ITestableRepository.Get(string objectId)
        {
            ISnmpObject resultObj = this.Get(new ObjectIdentifier(objectId));

            if (resultObj is ScalarObject)
            {
                return (resultObj as ScalarObject).ToManagedObject();
            }
            else if (resultObj is TableObject)
            {
                return (resultObj as GenericTableObject).ToManagedObject();
            }
            else
            {
                // A null lookup result, or an object of any other type, yields null.
                return null;
            }
        }

        /// <summary>
        /// Builds a parallel array in which position i holds the conversion of position i from the
        /// inherited GetAll, so the order is kept.
        /// </summary>
        ManagedObject[] ITestableRepository.GetAll()
        {
            ISnmpObject[] objs = this.GetAll();

            ManagedObject[] managedObjs = new ManagedObject[objs.Length];

            for(int i = 0; i < managedObjs.Length; i++)
            {
                // An entry that is neither a scalar nor a table stays null in the result array.
                if (objs[i] is ScalarObject)
                {
                    managedObjs[i] = (objs[i] as ScalarObject).ToManagedObject();
                }
                else if (objs[i] is TableObject)
                {
                    managedObjs[i] = (objs[i] as GenericTableObject).ToManagedObject();
                }
            }

            return managedObjs;
        }

        #endregion
    }
}
