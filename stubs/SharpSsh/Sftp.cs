// Stand-in for the Tamir.SharpSsh SFTP client that fpLogin.GetFiles uses, which no registry
// serves. Only the members the loader calls are here; the transfer itself is done by SSH.NET.
using System.IO;
using Renci.SshNet;

namespace Tamir.SharpSsh
{
    public class Sftp
    {
        private readonly string host;
        private readonly string user;
        private readonly string password;
        private SftpClient client;

        public Sftp(string host, string user, string password)
        {
            this.host = host;
            this.user = user;
            this.password = password;
        }

        public bool Connected
        {
            get { return client != null && client.IsConnected; }
        }

        public void Connect(int port)
        {
            client = new SftpClient(host, port, user, password);
            client.Connect();
        }

        /// <summary>
        /// Downloads each remote file into the local directory under its own file name.
        /// </summary>
        public void Get(string[] files, string directory)
        {
            foreach (string file in files)
            {
                using (FileStream local = File.Create(Path.Combine(directory, Path.GetFileName(file))))
                    client.DownloadFile(file, local);
            }
        }

        public void Close()
        {
            client.Disconnect();
            client.Dispose();
            client = null;
        }
    }
}
