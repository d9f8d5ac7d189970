/*
 * Wraps ReactiveUI's MessageBus.Current with typed messages for status, errors, and user
 * verification prompts and answers. The send helpers reduce a device to its Id string, or to null.
 * UserVerifyAsync matches a prompt to its answer by object identity: it subscribes for answers,
 * publishes the prompt, and then polls until a matching answer arrives.
 */
using ReactiveUI;
using Splat;
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace Evvofen.Discover
{
    public static class Messages
    {
        public class StatusMessage
        {
            public StatusMessage(string status, string device)
            {
                this.Status = status;
                this.Device = device;
            }

            public string Status { get; }
            public string Device { get; }
        }

        public class ErrorMessage
        {
            public ErrorMessage(string error, string device)
            {
                this.Error = error;
                this.Device = device;
            }

            public string Error { get; }
            public string Device { get; }
        }

        public class UserVerification
        {
            public UserVerification(string prompt, string title)
            {
                this.Prompt = prompt;
                this.Title = title;
            }

            public string Title { get; }
            public string Prompt { get; }
        }

        public class UserVerificationResponseEventArgs : EventArgs
        {
            public UserVerificationResponseEventArgs(bool response, UserVerification verification)
            {
                this.Response = response;
                this.Verification = verification;
            }

            public bool Response { get; }
            public UserVerification Verification { get; }
        }

        public static void SendStatus(string message, IIdentifiable<object>? device = null)
        {
            // Device is null when no device is given or its Id is null.
            MessageBus.Current.SendMessage(new StatusMessage(message, device?.Id?.ToString()));
        }

        public static void SendError(string message, IIdentifiable<object>? device = null)
        {
            MessageBus.Current.SendMessage(new ErrorMessage(message, device?.Id?.ToString()));
        }

        public static void SendUserVerification(string prompt, string title)
        {
            MessageBus.Current.SendMessage(new UserVerification(prompt, title));
        }

        /// <summary>
        /// The prompt passed here must be the same UserVerification instance that was received,
        /// because responders are matched by reference.
        /// </summary>
        public static void SendUserVerificationResponse(bool verification, UserVerification prompt)
        {
            MessageBus.Current.SendMessage(new UserVerificationResponseEventArgs(verification, prompt));
        }

        /// <summary>
        /// Posts a prompt on the message bus and completes with the user's answer to that prompt.
        /// The task never completes if no response message is ever sent.
        /// </summary>
        public static Task<bool> UserVerifyAsync(string message, string title)
        {
            bool? response = null;
            var prompt = new UserVerification(message, title);

            // The subscription is made before the prompt is sent, so an answer published
            // synchronously during SendMessage is not missed.
            var subscription = MessageBus.Current.Listen<UserVerificationResponseEventArgs>()
                .Where(r => r.Verification == prompt)
                .Subscribe(r => response = r.Response);

            MessageBus.Current.SendMessage(prompt);

            // Polls every 100 ms on a thread-pool thread until the subscription sets the answer.
            return Task.Run<bool>(async () =>
            {
                while (response == null)
                    await Task.Delay(100);

                // The subscription is released only after an answer arrives. If none ever comes,
                // it stays active.
                subscription.Dispose();
                return (bool)response!;
            });
            
        }

        public static Task<bool> UserVerifyDeletionAsync(string objectName)
        {
            return UserVerifyAsync($"Are you sure you want to delete {objectName}", "Verify Deletion");
        }
    }
}
