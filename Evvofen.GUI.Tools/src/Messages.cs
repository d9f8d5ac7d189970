using System;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;

namespace Evvofen.GUI.Tools
{
    /// <summary>
    /// The view models' line to the screens, over MvvmLight's default messenger: status and error
    /// texts, questions the user answers (the screen that registers for the message type shows
    /// them and sets the answer), and a choice from a list.
    /// </summary>
    public static class Messages
    {
        public enum MessageBoxControlTypes
        {
            Ok,
            OkCancel,
            YesNo
        }

        /// <summary>A status line or an error for the screen to show.</summary>
        public class StatusMessage
        {
            public StatusMessage(string text, bool isError)
            {
                Text = text;
                IsError = isError;
            }

            public string Text { get; }
            public bool IsError { get; }
        }

        /// <summary>
        /// A message box request. The screen showing it sets <see cref="CurrentResult"/> once the
        /// user answers; it stays null until then.
        /// </summary>
        public class MessageBoxRequest
        {
            public MessageBoxRequest(string text, string caption, MessageBoxControlTypes controls)
            {
                Text = text;
                Caption = caption;
                Controls = controls;
            }

            public string Text { get; }
            public string Caption { get; }
            public MessageBoxControlTypes Controls { get; }
            public bool? CurrentResult { get; set; }
        }

        /// <summary>A yes/no question; the screen completes <see cref="Answer"/>.</summary>
        public class UserVerificationRequest
        {
            public UserVerificationRequest(string text)
            {
                Text = text;
                Answer = new TaskCompletionSource<bool>();
            }

            public string Text { get; }
            public TaskCompletionSource<bool> Answer { get; }
        }

        /// <summary>The user's answer to <see cref="SendUserVerification"/>.</summary>
        public class UserVerificationResponse
        {
            public UserVerificationResponse(bool verified)
            {
                Verified = verified;
            }

            public bool Verified { get; }
        }

        /// <summary>A choice from a list; the screen completes <see cref="Answer"/> with the chosen item.</summary>
        public class SelectFromListRequest
        {
            public SelectFromListRequest(object prompt)
            {
                Prompt = prompt;
                Answer = new TaskCompletionSource<object>();
            }

            public object Prompt { get; }
            public TaskCompletionSource<object> Answer { get; }
        }

        public static void SendStatus(string text)
        {
            Messenger.Default.Send(new StatusMessage(text, false));
        }

        public static void SendError(string text)
        {
            Messenger.Default.Send(new StatusMessage(text, true));
        }

        public static MessageBoxRequest ShowError(string text, string caption, MessageBoxControlTypes controls)
        {
            var request = new MessageBoxRequest(text, caption, controls);
            Messenger.Default.Send(request);
            return request;
        }

        public static Task<bool> UserVerifyDeletion(this string itemName)
        {
            return UserVerify("Are you sure you wish to delete: " + itemName + "?");
        }

        /// <summary>Asks the user a yes/no question; the task ends with the answer.</summary>
        public static Task<bool> UserVerify(this string question)
        {
            var request = new UserVerificationRequest(question);
            Messenger.Default.Send(request);
            return request.Answer.Task;
        }

        /// <summary>
        /// Asks the user; the answer reaches those registered with
        /// <see cref="RegisterUserVerificationResponse"/>.
        /// </summary>
        public static void SendUserVerification(string text)
        {
            var request = new UserVerificationRequest(text);
            request.Answer.Task.ContinueWith(t => Messenger.Default.Send(new UserVerificationResponse(t.Result)),
                TaskContinuationOptions.OnlyOnRanToCompletion | TaskContinuationOptions.ExecuteSynchronously);
            Messenger.Default.Send(request);
        }

        public static void RegisterUserVerificationResponse(object recipient, Action<bool> action)
        {
            Messenger.Default.Register<UserVerificationResponse>(recipient, r => action(r.Verified));
        }

        public static void UnregisterUserVerificationResponse(object recipient)
        {
            Messenger.Default.Unregister<UserVerificationResponse>(recipient);
        }

        public static Task<object> SelectFromList(object prompt)
        {
            var request = new SelectFromListRequest(prompt);
            Messenger.Default.Send(request);
            return request.Answer.Task;
        }
    }
}
