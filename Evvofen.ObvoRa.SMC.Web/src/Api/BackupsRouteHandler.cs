// The handler of the routes api/backups[/config|/messages] that Global adds (the file was not in
// the repository): it lists the backups, or makes a configuration or messages backup and sends it
// as a download, through the IBackupProvider of the domain-service kernel.
namespace Evvofen.ObvoRa.SMC.Web.Api
{
    using System;
    using System.IO;
    using System.Web;
    using System.Web.Routing;
    using System.Web.Script.Serialization;

    using Evvofen.ObvoRa.SMC.Web.Configurers.Interfaces;

    public enum BackupAction
    {
        List,
        Config,
        Messages
    }

    public class BackupsRouteHandler : IRouteHandler
    {
        public BackupsRouteHandler(BackupAction action)
        {
            Action = action;
        }

        public BackupAction Action { get; }

        public IHttpHandler GetHttpHandler(RequestContext requestContext)
        {
            return new BackupsHttpHandler(Action, (IBackupProvider)MyAppDomainServiceFactory.Kernel.Get(typeof(IBackupProvider)));
        }
    }

    internal sealed class BackupsHttpHandler : IHttpHandler
    {
        public BackupsHttpHandler(BackupAction action, IBackupProvider backupProvider)
        {
            Action = action;
            BackupProvider = backupProvider;
        }

        private BackupAction Action { get; }
        private IBackupProvider BackupProvider { get; }

        public bool IsReusable => false;

        public void ProcessRequest(HttpContext context)
        {
            switch (Action)
            {
                case BackupAction.List:
                    context.Response.ContentType = "application/json";
                    context.Response.Write(new JavaScriptSerializer().Serialize(BackupProvider.GetBackupPaths()));
                    break;

                case BackupAction.Config:
                    // the system type comes with the request, as BackupConfig(sysType) takes it
                    SendFile(context, BackupProvider.BackupConfigAndReturnPath(context.Request.QueryString["sysType"] ?? "vACS"));
                    break;

                case BackupAction.Messages:
                    SendFile(context, BackupProvider.CreateMessagesBackupNow());
                    break;
            }
        }

        private void SendFile(HttpContext context, string relativePath)
        {
            var fullPath = string.IsNullOrEmpty(relativePath) ? null : Path.Combine(BackupProvider.GetBackupRootPath(), relativePath);
            if (fullPath == null || !File.Exists(fullPath))
            {
                context.Response.StatusCode = 500;
                context.Response.Write("Backup failed");
                return;
            }

            context.Response.ContentType = "application/octet-stream";
            context.Response.AddHeader("Content-Disposition", "attachment; filename=\"" + Path.GetFileName(fullPath.Replace('\\', '/')) + "\"");
            context.Response.TransmitFile(fullPath);
        }
    }
}
