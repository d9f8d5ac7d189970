using System;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.TitanOne.Messages;
using Evvofen.ObvoRa.Devices.TitanOne.Model.Extensions;

namespace Evvofen.ObvoRa.Devices.TitanOne.Components
{
    /// <summary>
    /// A container class for the authentication token which represents the access level of a communication session.
    /// Users who are not authenticated will only be able to use a subset of the API while the user will be able
    /// to change settings and push audio.
    /// </summary>
    public class TitanOneAuthentication
    {
        private readonly TitanOneConnection connection;

        private TitanOneRequestMessage message;

        /// <summary>
        /// Pending is tracked by holding the login message. Clearing it disposes that message and
        /// releases the slot.
        /// </summary>
        private bool AwaitingResponse
        {
            get => message != null;
            set
            {
                if (value)
                {
                    throw new InvalidOperationException(@"Should not set to true, instead set the message property to a HTTP request");
                }
                if (message != null)
                {
                    message.Dispose();
                    message = null;
                }
            }
        }

        /// <summary>
        /// Indicates whether the session is authenticated as a <see cref="TitanOneUserType.User"/> or not,
        /// using the <see cref="Token"/> property.
        /// </summary>
        public bool Authenticated => Token.HasValue;

        /// <summary>
        /// Gets the token used to prove authentication as a non-guest <see cref="TitanOneUserType"/>
        /// </summary>
        /// <value>The token.</value>
        public Guid? Token { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TitanOneAuthentication"/> class.
        /// </summary>
        /// <param name="connection">The associated connection object.</param>
        public TitanOneAuthentication(TitanOneConnection connection)
        {
            this.connection = connection;
            this.connection.ReceivedMessage += Connection_ReceivedMessage;
        }

        /// <summary>
        /// Asynchronously authenticates using the specified <paramref name="username"/> and <paramref name="password"/>.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        /// <returns><c>true</c> if the authentication message was successfully sent to the <see cref="TitanOneConnection"/>, otherwise <c>false</c></returns>
        public async Task<bool> LoginAsync(string username, string password)
        {
            if (!connection.Valid)
            {
                return false;
            }
            // A new login is refused while a token exists, so the caller must log out first.
            if (Authenticated)
            {
                return false;
            }
            if (AwaitingResponse)
            {
                return false;
            }

            // The message is stored before sending so the response handler can match the reply to
            // it.
            message = new LoginMessage(username, password);
            if (!await connection.SendMessageAsync(message).ConfigureAwait(false))
            {
                // If sending fails, the slot is released so a later login can try again.
                MessageHelpers.DisposeAndNull(ref message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Asynchronously logs out the session.
        /// </summary>
        /// <returns></returns>
        public async Task<bool> LogoutAsync()
        {
            if (!connection.Valid || AwaitingResponse)
            {
                return false;
            }
            if (!Authenticated)
            {
                return false;
            }

            // Authenticated already implies a token, so this is only a guard before reading Value.
            if (Token != null)
            {
                await connection.SendMessageAsync(new LogoutMessage(Token.Value), this).ConfigureAwait(false);
            }
            // The token is cleared locally whether or not the logout reached the device, and no
            // response is awaited.
            Token = null;
            return true;
        }

        private void Connection_ReceivedMessage(object sender, ReceivedMessageEventArgs e)
        {
            // Ignores responses that are not for the pending login request.
            if (!AwaitingResponse || !e.Response.For(message))
            {
                return;
            }

            // The slot is cleared before parsing, so a failed login still allows another attempt.
            AwaitingResponse = false;
            var response = LoginResponseMessage.Create(e.Response, e.TaskFactory);
            // A response that is not valid or not OK leaves Token unchanged, so the session stays
            // unauthenticated.
            if (!response.Valid || response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return;
            }

            Token = response.Token;
        }
    }
}
