using System.Collections.Generic;
using System.Linq;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Pipeline;
using SnmpAgent.Library.Contracts.Management;

namespace SnmpAgentLibrary.Management
{
    /// <summary>
    /// Acts a copy of the current Managed Objects. 
    /// </summary>
    public abstract class GenericObjectRepository : IQueryableRepository
    {
        /// <summary>
        /// The collection of Objects to manage.
        /// </summary>
        private List<ISnmpObject> ObjectCollection = new List<ISnmpObject>();

        /// <summary>
        /// A read-only object to be used to sunchronize the access to the collection.
        /// </summary>
        private object CollectionAccessLock = new object();

        #region Methods called from SnmpProcessor

        /// <summary>
        /// Adds a new object to the collection. Intended to be used from SnmpProcessor.
        /// It is assumed the newObject will be managed (binded to Get, GetNext, Set requests Mgmt).
        /// </summary>
        /// <param name="newObject">The new Object to add to the collection.</param>
        protected RepositoryStatus Add(ISnmpObject newObject)
        {
            // The list is kept sorted by the objects' own ordering so that the binary searches
            // below work; every insert must go through this method to keep that order.
            lock (this.CollectionAccessLock)
            {
                // A negative result is the bitwise complement of the index where the object
                // belongs, so inserting at ~index keeps the list sorted.
                int indexNewObject = this.ObjectCollection.BinarySearch(newObject);

                if (indexNewObject < 0)
                {
                    // For example, a result of -3 means the object belongs at index 2, before the
                    // element that is larger than it.
                    this.ObjectCollection.Insert(~indexNewObject, newObject);
                    // An object whose position compares equal to an existing one is never inserted
                    // twice; the caller gets ObjectIdTaken instead.
                    return RepositoryStatus.Success;
                }
                else
                {
                    // The ObjectId already exists in the collection.
                    return RepositoryStatus.ObjectIdTaken;
                }
            }
        }

        /// <summary>
        /// Edits a scalar object.
        /// </summary>
        /// <param name="newObject">The ScalarObject.</param>
        protected RepositoryStatus Edit(ScalarObject newObject)
        {
            lock (this.CollectionAccessLock)
            {
                // Locate the Object.
                int indexOldObject = this.ObjectCollection.BinarySearch(newObject);

                // Replacing is allowed only when the stored object is of the same kind, so a
                // scalar can never overwrite a table at the same position.
                if (indexOldObject >= 0)
                {
                    if (this.ObjectCollection[indexOldObject] is ScalarObject)
                    {
                        // The new object takes the old one's slot without re-sorting, which relies
                        // on it comparing equal to the object it replaces.
                        this.ObjectCollection[indexOldObject] = newObject;
                        return RepositoryStatus.Success;
                    }
                    else
                    {
                        // The position exists but holds a table, so the scalar is refused rather
                        // than swapped in.
                        return RepositoryStatus.TypeMismatch;
                    }
                }
                else
                {
                    // The Object doesn't exists in the collection.
                    return RepositoryStatus.ObjectNotFound;
                }
            }
        }

        /// <summary>
        /// Edits a table object.
        /// </summary>
        /// <param name="newObject">The TableObject to edit.</param>
        /// <remarks>
        /// The object is explicitly converted to table in order to catch the type at the pattern matching stage. It it fails this function will not be called.
        /// </remarks>
        protected RepositoryStatus Edit(GenericTableObject newObject)
        {
            lock (this.CollectionAccessLock)
            {
                // Locate the Object.
                int indexOldObject = this.ObjectCollection.BinarySearch(newObject);

                if (indexOldObject >= 0)
                {
                    // The same kind check as the scalar overload: a table can only replace a
                    // table.
                    if (this.ObjectCollection[indexOldObject] is GenericTableObject)
                    {
                        this.ObjectCollection[indexOldObject] = newObject;
                        return RepositoryStatus.Success;
                    }
                    else
                    {
                        // The position exists but holds a scalar, so the table is refused rather
                        // than swapped in.
                        return RepositoryStatus.TypeMismatch;
                    }
                }
                else
                {
                    // The Object doesn't exists in the collection.
                    return RepositoryStatus.ObjectNotFound;
                }
            }
        }

        /// <summary>
        /// Deletes an existing object in the collection, given it's ObjectId.
        /// </summary>
        /// <param name="objectId">The ObjectId of the object to delete.</param>
        protected RepositoryStatus Delete(ObjectIdentifier objectId)
        {
            lock (this.CollectionAccessLock)
            {
                // Find scans linearly by ObjectId, so it must run inside this lock like every
                // other access to the list.
                ISnmpObject toDelete = this.Find(objectId);
                if (toDelete != null)
                {
                    // Removing an element keeps the remaining elements in sorted order, so no
                    // re-sort is needed.
                    this.ObjectCollection.Remove(toDelete);
                    return RepositoryStatus.Success;
                }
                else
                {
                    return RepositoryStatus.ObjectNotFound;
                }
            }
        }

        /// <summary>
        /// Deletes all existing objects in the collection.
        /// </summary>
        protected RepositoryStatus DeleteAll()
        {
            // This initial value is always overwritten before the method returns.
            RepositoryStatus status = RepositoryStatus.Failure;

            lock (this.CollectionAccessLock)
            {
                this.ObjectCollection.Clear();
                status = RepositoryStatus.Success;
            }

            return status;
        }

        /// <summary>
        /// Fetches a specific object.
        /// </summary>
        /// <param name="objectId">The ObjectId of the object to fetch.</param>
        protected ISnmpObject Get(ObjectIdentifier objectId)
        {
            lock (this.CollectionAccessLock)
            {
                // The object is returned by reference; the caller uses it after the lock has been
                // released.
                return this.Find(objectId);
            }
        }

        /// <summary>
        /// Fetches all the Objects.
        /// </summary>
        /// <remarks>
        /// It is intended to be used if needed to process multiple objects in the same request.
        /// e.g. in GetBulk.
        /// </remarks>
        protected ISnmpObject[] GetAll()
        {
            lock (this.CollectionAccessLock)
            {
                // Returns a snapshot array, so the caller can iterate it outside the lock while
                // other threads add or delete objects.
                return this.ObjectCollection.ToArray();
            }
        }

        #endregion Methods called from SnmpProcessor

        #region Private methods

        /// <summary>
        /// Finds an object inside the collection given it's ObjectIdentifier.
        /// </summary>
        /// <param name="objectId">The ObjectIdentifier of the object to find.</param>
        /// <remarks>
        /// Not thread safe, shold be called while in a lock.
        /// </remarks>
        private ISnmpObject Find(ObjectIdentifier objectId)
        {
            // The comparison uses the == operator on ObjectIdentifier, and the first match in
            // sorted order is returned.
            return this.ObjectCollection.FirstOrDefault(o => o.ObjectId == objectId);
        }

        /// <summary>
        /// Finds the index of an Object given it's ObjectIdentifier.
        /// </summary>
        /// <param name="objectId">The id of the object.</param>
        private int FindIndex(ObjectIdentifier objectId)
        {
            return this.ObjectCollection.FindIndex(o => o.ObjectId == objectId);
        }

        #endregion Private methods

        #region IQueryableRepository Members
        ScalarObject IQueryableRepository.GetNextObject(ObjectIdentifier id)
        {
            lock (this.CollectionAccessLock)
            {
                // Objects are tried in sorted order, and the first non-null match answers the
                // get-next. The result depends on the list staying sorted.
                return ObjectCollection.Select(o => o.MatchGetNext(id)).FirstOrDefault(result => result != null);
            }
        }

        ScalarObject IQueryableRepository.GetObject(ObjectIdentifier id)
        {
            lock (this.CollectionAccessLock)
            {
                // The first object that recognises the id answers the get; a null result means no
                // object matched.
                return ObjectCollection.Select(o => o.MatchGet(id)).FirstOrDefault(result => result != null);
            }
        }
        #endregion
    }
}
