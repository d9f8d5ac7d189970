/*
 * Logs in to and out of an IPX connection and keeps the session token that marks it as
 * authenticated. LoginAsync tries up to three methods in order: a key-based login that waits for a
 * typed reply, then an "admin" login with the MAC suffix, then a username and password login. The
 * last two only report whether SendMessageAsync succeeded, and their token is set later by the
 * ReceivedMessage handler. The `message` field is the shared pending-request state: assigning it
 * marks a request as outstanding, and the handler clears it when the matching response arrives.
 */
using LoginResponseMessage = Evvofen.ObvoRa.Devices.TitanOne.Messages.LoginResponseMessage;
using Evvofen.ObvoRa.Devices.IPX.Messages;
using Evvofen.ObvoRa.Devices.IPX.Model.Extensions;
using Evvofen.ObvoRa.Logging;
using System;
using System.Net;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.IPX.Components
{
    public class IPXAuthentication
    {
        /// <summary>
        /// Applies only to the key-based login, the one call here that passes a timeout.
        /// </summary>
        private const int LoginTimeoutMs = 1000;

        private readonly IPXConnection connection;
        /// <summary>
        /// Pending request; when it is non-null AwaitingResponse is true, and the receive handler
        /// tests each incoming response against it.
        /// </summary>
        private IPXRequestMessage message;

        /// <summary>
        /// Setting this to false disposes and clears the pending message; setting it to true
        /// throws, because the pending state is entered only by assigning `message`.
        /// </summary>
        private bool AwaitingResponse
        {
            get => message != null;
            set
            {
                if (value)
                {
                    throw new InvalidOperationException("Should not set to true, instead set the message property to a HTTP request");
                }
                else if (message != null)
                {
                    message.Dispose();
                    message = null;
                }
            }
        }

        /// <summary>
        /// Derived only from Token, so clearing Token is what logs the session out locally.
        /// </summary>
        public bool Authenticated => Token != null;

        public Guid? Token { get; private set; }

        public IPXAuthentication(IPXConnection connection)
        {
            this.connection = connection;
            this.connection.ReceivedMessage += Connection_ReceivedMessage;
        }

        /// <summary>
        /// Returns true either when the key login yields a token, or when a MAC or credential login
        /// message is sent successfully; in those two cases Token is filled in afterwards by the
        /// receive handler.
        /// </summary>
        public async Task<bool> LoginAsync(string username, string password, string authenticationKey, string deviceMACLastSix)
        {
            // A null connection and an invalid one are handled the same way.
            if (connection?.Valid != true)
            {
                Logger.Warning("Cannot login; invalid connection");
                return false;
            }
            else if (Authenticated)
            {
                Logger.Warning("Attempting to login again was rejected");
                return false;
            }
            else if (AwaitingResponse)
            {
                Logger.Warning("Waiting for login (or logout) response, cannot send another request");
                return false;
            }

            if (authenticationKey != null)
            {
                try
                {
                    var key = IPXHelpers.GenerateAuthorization(authenticationKey);
                    message = new Sb327LoginMessage(key);

                    var response = await connection.SendMessageAsync<Model.LoginInfo>(message, this, LoginTimeoutMs).ConfigureAwait(false);
                    // On success the token comes from the typed payload; a 401 clears Token and
                    // any other status leaves it unchanged, and both fall through to the next
                    // login method.
                    if (response.Message?.IsSuccessStatusCode == true)
                    {
                        Token = response.Payload.Token;
                        return true;
                    }
                    else if (response.Message?.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        Logger.Info("Existing Key invalid.");
                        Token = default(Guid?);
                    }
                }
                catch (TimeoutException) { Token = null; }
            }

            // The MAC login is tried only when a non-blank suffix is given; if its send fails, the
            // code still goes on to the username and password login.
            if (!string.IsNullOrWhiteSpace(deviceMACLastSix))
            {
                message = new LoginMessage("admin", deviceMACLastSix);
                if(await connection.SendMessageAsync(message, this).ConfigureAwait(false))
                {
                    return true;
                }
                Logger.Warning("MAC Login message was rejected");
            }

            message = new LoginMessage(username, password);
            if(await connection.SendMessageAsync(message, this).ConfigureAwait(false))
            {
                return true;
            }

            Logger.Warning("Login message was rejected by the connection object.");
            return false;
        }

        public async Task<bool> LogoutAsync()
        {
            //Cannot logout before logging in
            if (!connection.Valid || AwaitingResponse)
            {
                Logger.Warning("Invalid connection or awaiting a response");
                return false;
            }
            else if (!Authenticated)
            {
                Logger.Warning("Not authenticated (so already logged out)!");
                return false;
            }

            if (Token != null)
            {
                // The result of the send is not checked, so Token is cleared and true returned
                // even if the logout request fails.
                await connection.SendMessageAsync(new LogoutMessage(Token.Value), this).ConfigureAwait(false);
            }
            
            Token = null;
            return true;
        }

        /// <summary>
        /// Handles only the response that matches the pending login message; all other traffic is
        /// ignored.
        /// </summary>
        private void Connection_ReceivedMessage(object sender, ReceivedMessageEventArgs e)
        {
            if (!AwaitingResponse || !e.Response.For(message))
            {
                return;
            }

            // The pending state is cleared before parsing, so a rejected or invalid reply still
            // allows a new login attempt.
            AwaitingResponse = false;
            var loginMessage = LoginResponseMessage.Create(e.Response, e.TaskFactory);

            if (!loginMessage.Valid || loginMessage.StatusCode != HttpStatusCode.OK)
            {
                Logger.Warning("Login rejected by the amplifier.");
                return;
            }

            Token = loginMessage.Token;
        }
    }
}
