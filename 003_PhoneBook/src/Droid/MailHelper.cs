/*
 * Builds support e-mails and starts them in a mail app. GetMailTemplate makes a body with prompts
 * for the user, six empty lines to write in, a separator, and then diagnostics: the documents
 * server URL, the user id, platform, OS version, device model and app version. SendMail turns an
 * address, subject and body into a mailto intent. It starts the intent only when some app can
 * handle it; otherwise it logs an analytics event and shows an alert.
 */
using Android.Content;
using Android.Net;
using Microsoft.Maui.Devices;
using PhoneBook.Core;
using System.Text;
using YandexMetricaPCL;
using Uri = Android.Net.Uri;

namespace PhoneBook.Droid
{
    public static class MailHelper
    {
        #region Internals

        static Intent GetSendMailIntent(string address, string subject, string bodyMessage)
        {
            string uriText = "mailto:" + address;
            bool hasSubject = !string.IsNullOrWhiteSpace(subject);
            // A blank or whitespace-only subject is left out. For example, address "a@b" with
            // subject "Hi" and an empty body gives "mailto:a@b?subject=Hi".
            if (hasSubject)
            {
                uriText += "?subject=" + subject;
            }
            if (!string.IsNullOrWhiteSpace(bodyMessage))
            {
                // The body joins the query with "&" when a subject came before it, and with "?"
                // when it did not, so the URI always has exactly one "?".
                uriText += (hasSubject ? "&" : "?") + "body=" + bodyMessage;
            }
            Uri uri = Uri.Parse(uriText);

            var emailIntent = new Intent(Intent.ActionSendto, uri);
            // NewTask is set so the intent can start a new task in the mail app.
            emailIntent.SetFlags(ActivityFlags.NewTask);
            return emailIntent;
        }

        public static string GetMailTemplate(Context context)
        {
            var manager = DataManager.Instance;
            var version = context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
            // The server URL is filled in only when documents are enabled; otherwise the line has
            // an empty value.
            var url = manager.IsDocumentsEnabled ? manager.GetDocumentsUrl() : string.Empty;
            var reply = QrAuthReply.Load();
            // With no saved QR auth reply, or no user id in it, the user line stays empty instead
            // of failing.
            var user = reply?.UserId == null ? string.Empty : reply.UserId.ToString();

            var sb = new StringBuilder();
            sb.AppendLine("Укажите ваши ФИО и название организации.");
            sb.AppendLine("Коротко опишите проблему, с которой вы столкнулись. При возникновении ошибки укажите ее текст или код.");
            for (int v = 0; v < 6; v++) sb.AppendLine();
            sb.AppendLine("___");
            sb.AppendLine("Пожалуйста, не удаляйте информацию ниже этой линии");
            sb.AppendLine($"Сервер: {url}");
            sb.AppendLine($"Пользователь: {user}");
            sb.AppendLine($"{DeviceInfo.Platform} {DeviceInfo.VersionString} {DeviceInfo.Model}");
            sb.AppendLine($"Версия приложения: {version}");
            return sb.ToString();
        }

        #endregion


        #region Publics

        public static void SendMail(BaseFragmentActivity activity, string address, string subject, string bodyMessage)
        {
            var intent = GetSendMailIntent(address, subject, bodyMessage);

            // ResolveActivity returns null when no installed app accepts the ACTION_SENDTO mailto
            // intent. The check avoids calling StartActivity with an intent no app can handle.
            bool canHandleIntent() => intent.ResolveActivity(activity.PackageManager) != null;
            if (canHandleIntent())
            {
                activity.StartActivity(intent);
            }
            else
            {
                YandexMetrica.Implementation.ReportEvent("Нет почтовых приложений на устройстве");
                activity.Alert("Внимание", "На вашем устройстве нет активного приложения для отправки писем. Пожалуйста, установите любое почтовое приложение, чтобы отправить письмо в техподдержку.", "Закрыть");
            }
        }

        #endregion
    }
}
