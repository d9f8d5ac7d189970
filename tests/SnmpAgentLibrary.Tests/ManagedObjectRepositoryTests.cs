using SnmpAgent.Library.Contracts;
using SnmpAgent.Library.Contracts.Management;
using SnmpAgentLibrary.Management;
using Xunit;

namespace SnmpAgentLibrary.Tests
{
    public class ManagedObjectRepositoryTests
    {
        private readonly ITestableRepository _repository = ManagedObjectRepository.Create();

        private static SingleManagedObject Scalar(string id, ManagedDataTypes type, string value) =>
            new SingleManagedObject { Id = id, Type = type, Value = value };

        [Fact]
        public void AddEditGetDelete()
        {
            const string id = "1.3.6.1.4.1.45001.1.0";
            Assert.Equal(RepositoryStatus.Success, _repository.Add(Scalar(id, ManagedDataTypes.Integer32, "5")));
            Assert.Equal(RepositoryStatus.Success, _repository.Edit(Scalar(id, ManagedDataTypes.Counter32, "6")));

            var stored = Assert.IsType<SingleManagedObject>(_repository.Get(id));
            Assert.Equal(ManagedDataTypes.Counter32, stored.Type);
            Assert.Equal("6", stored.Value);

            Assert.Equal(RepositoryStatus.Success, _repository.Delete(id));
            Assert.Null(_repository.Get(id));
        }

        [Fact]
        public void ErrorStatuses()
        {
            const string scalar = "1.3.6.1.4.1.45001.2.0";
            const string table = "1.3.6.1.4.1.45001.3";
            var row = new OneColumnRow { Column1 = Scalar("0.0", ManagedDataTypes.OctetString, "a") };
            Assert.Equal(RepositoryStatus.Success, _repository.Add(Scalar(scalar, ManagedDataTypes.Integer32, "1")));
            Assert.Equal(RepositoryStatus.Success, _repository.Add(new TableManagedObject<OneColumnRow> { Id = table, Rows = { row } }));

            Assert.Equal(RepositoryStatus.ObjectIdTaken, _repository.Add(Scalar(scalar, ManagedDataTypes.Integer32, "2")));
            Assert.Equal(RepositoryStatus.TypeMismatch, _repository.Edit(new TableManagedObject<OneColumnRow> { Id = scalar, Rows = { row } }));
            Assert.Equal(RepositoryStatus.TypeMismatch, _repository.Edit(Scalar(table, ManagedDataTypes.Integer32, "2")));
            Assert.Equal(RepositoryStatus.ObjectNotFound, _repository.Edit(Scalar("1.3.6.1.4.1.45001.9.0", ManagedDataTypes.Integer32, "2")));
            Assert.Equal(RepositoryStatus.ObjectNotFound, _repository.Delete("1.3.6.1.4.1.45001.9.0"));
            Assert.Equal("1", ((SingleManagedObject)_repository.Get(scalar)).Value);

            _repository.Delete(scalar);
            _repository.Delete(table);
        }
    }
}
