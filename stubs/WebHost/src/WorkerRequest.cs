// Part of the stand-in for xsp4 (see Program.cs): ASP.NET's view of one request, read from a HostRequest; the
// response is collected into a HostResponse.
using System;
using System.IO;
using System.Threading;
using System.Web;

namespace WebHost
{
    internal sealed class WorkerRequest : HttpWorkerRequest
    {
        private readonly HostRequest request;
        private readonly HostResponse response;
        private readonly string appPath;
        private readonly MemoryStream body = new MemoryStream();
        private readonly ManualResetEvent ended = new ManualResetEvent(false);

        public WorkerRequest(HostRequest request, HostResponse response, string appPath)
        {
            this.request = request;
            this.response = response;
            this.appPath = appPath;
        }

        public void WaitForEnd()
        {
            ended.WaitOne();
        }

        public byte[] ResponseBody()
        {
            return body.ToArray();
        }

        public override string GetUriPath() { return request.Path; }
        public override string GetQueryString() { return request.Query; }
        public override string GetRawUrl() { return request.Query.Length == 0 ? request.Path : request.Path + "?" + request.Query; }
        public override string GetHttpVerbName() { return request.Method; }
        /// <summary>
        /// Fixed, whatever version the client sent, where a real server reports the version from
        /// the request line.
        /// </summary>
        public override string GetHttpVersion() { return "HTTP/1.1"; }
        public override string GetRemoteAddress() { return "127.0.0.1"; }
        /// <summary>
        /// Always 0, where a real server reports the client's port.
        /// </summary>
        public override int GetRemotePort() { return 0; }
        public override string GetLocalAddress() { return "127.0.0.1"; }
        public override int GetLocalPort() { return request.LocalPort; }
        public override string GetAppPath() { return "/"; }
        public override string GetAppPathTranslated() { return appPath; }
        public override string GetFilePath() { return request.Path; }
        public override string GetFilePathTranslated() { return MapPath(request.Path); }
        public override string GetPathInfo() { return ""; }

        public override string MapPath(string virtualPath)
        {
            return Path.Combine(appPath, virtualPath.TrimStart('~', '/').Replace('/', Path.DirectorySeparatorChar));
        }

        public override string GetKnownRequestHeader(int index)
        {
            string value = GetUnknownRequestHeader(GetKnownRequestHeaderName(index));
            if (value == null && index == HeaderContentLength)
                return request.Body.Length.ToString();
            return value;
        }

        public override string GetUnknownRequestHeader(string name)
        {
            for (int i = 0; i < request.HeaderNames.Length; i++)
                if (string.Equals(request.HeaderNames[i], name, StringComparison.OrdinalIgnoreCase))
                    return request.HeaderValues[i];
            return null;
        }

        public override byte[] GetPreloadedEntityBody() { return request.Body; }
        public override int GetPreloadedEntityBodyLength() { return request.Body.Length; }
        public override int GetTotalEntityBodyLength() { return request.Body.Length; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }

        public override void SendStatus(int statusCode, string statusDescription)
        {
            response.Status = statusCode;
        }

        public override void SendKnownResponseHeader(int index, string value)
        {
            SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
        }

        public override void SendUnknownResponseHeader(string name, string value)
        {
            response.HeaderNames.Add(name);
            response.HeaderValues.Add(value);
        }

        public override void SendResponseFromMemory(byte[] data, int length)
        {
            body.Write(data, 0, length);
        }

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (FileStream file = File.OpenRead(filename))
            {
                file.Seek(offset, SeekOrigin.Begin);
                byte[] data = new byte[length];
                int read = file.Read(data, 0, (int)length);
                body.Write(data, 0, read);
            }
        }

        public override void SendResponseFromFile(IntPtr handle, long offset, long length)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Does nothing: the body stays in memory until EndOfRequest and reaches the client only
        /// after Process returns, where a real server sends what is buffered on each flush.
        /// </summary>
        public override void FlushResponse(bool finalFlush) { }

        public override void EndOfRequest()
        {
            ended.Set();
        }
    }
}
