using Evvofen.ObvoRa.SMC.Web.Services;
using Xunit;

namespace Evvofen.ObvoRa.SMC.Web.Tests
{
    public class AuthenticationTests
    {
        [Fact]
        public void Login_checks_the_password_hash_and_gives_the_roles_held_for_Local()
        {
            var auth = SmcWeb.Get<AuthenticationService>();

            var user = auth.Login("jdoe", "secret", false, null);

            Assert.NotNull(user);
            Assert.Equal("John Doe", user.DisplayName);
            Assert.Equal(new[] { "Configure" }, user.Roles);
        }

        [Fact]
        public void Login_refuses_a_wrong_password_and_an_unknown_user()
        {
            var auth = SmcWeb.Get<AuthenticationService>();

            Assert.Null(auth.Login("jdoe", "wrong", false, null));
            Assert.Null(auth.Login("nobody", "secret", false, null));
        }
    }
}
