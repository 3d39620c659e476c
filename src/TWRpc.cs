/*
 * Client for a JSON-over-HTTP RPC server. Each public method wraps its parameters in an RPCCall
 * named after the server method. Except for the two file transfers, it sends that call through
 * SendRequest, which posts it to url and deserializes a BaseResult. Login must run first, because
 * it sets url and the upload and download URLs with the session id; before that all three are
 * null. Creating an instance also adds a certificate callback to the process-wide
 * ServicePointManager.
 */
namespace LTBSDK.TW
{
    using LTBSDK.TW.Params;
    using LTBSDK.TW.Results;
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Security;
    using System.Runtime.Serialization.Json;
    using System.Security.Cryptography.X509Certificates;

    public class TWRpc
    {
        /// <summary>
        /// Base address to which "/jrs2/..." paths are appended directly, with no separator added.
        /// </summary>
        public string host;
        /// <summary>
        /// Set by Login. After a successful login it carries the sid query parameter.
        /// </summary>
        private string url;
        private string urlUpload;
        private string urlDownload;

        public TWRpc(string host)
        {
            this.host = host;
            // The handler is added with += to a static, process-wide callback. It therefore
            // affects every HTTPS request in the process, and each new instance adds it again.
            ServicePointManager.ServerCertificateValidationCallback += TWRpc.customCertificateValidation;
        }

        /// <summary>
        /// login parameters
        /// </summary>
        /// <param name="parameters">Login</param>
        /// <returns>Login</returns>
        public BaseResult<Results.Login> Login(Params.Login parameters)
        {
            RPCCall<Params.Login> rpccall = new RPCCall<Params.Login>();
            rpccall.parameters = parameters;
            rpccall.method = "login";

            // Login posts to the bare server path because no sid exists yet.
            this.url = this.host + "/jrs2/server";
            BaseResult<Results.Login> baseResult = this.SendRequest<Params.Login, Results.Login>(rpccall);

            // On failure, url stays the bare server path and the upload and download URLs keep
            // whatever they held before.
            if (baseResult.err == null)
            {
                this.url = this.host + "/jrs2/server?sid=" + baseResult.result.sid;
                this.urlUpload = this.host + "/jrs2/sendfile?sid=" + baseResult.result.sid;
                this.urlDownload = this.host + "/jrs2/getfile?sid=" + baseResult.result.sid;
            }
            return baseResult;
        }

        /// <summary>
        /// sessioninfo
        /// </summary>
        /// <returns>Sessioninfo</returns>
        public BaseResult<Sessioninfo> Sessioninfo()
        {
            // Empty serves only as the type argument; no instance is created.
            RPCCall<Empty> rpccall = new RPCCall<Empty>();
            // A null parameters member serializes as "parameters":null in the request body.
            rpccall.parameters = null;
            rpccall.method = "sessioninfo";
            return this.SendRequest<Params.Empty, Sessioninfo>(rpccall);
        }

        public BaseResult<Results.ObjectGet> ObjectGet(Params.ObjectGet parameters)
        {
            RPCCall<Params.ObjectGet> rpccall = new RPCCall<Params.ObjectGet>();
            rpccall.parameters = parameters;
            rpccall.method = "object_get";
            return this.SendRequest<Params.ObjectGet, Results.ObjectGet>(rpccall);
        }

        public BaseResult<Results.Analysis> Analysis(Params.Analysis parameters)
        {
            RPCCall<Params.Analysis> rpccall = new RPCCall<Params.Analysis>();
            rpccall.parameters = parameters;
            // The reply carries a task id that TaskList can filter by and GetFile takes as taskid.
            rpccall.method = "analysis";
            return this.SendRequest<Params.Analysis, Results.Analysis>(rpccall);
        }

        /// <summary>
        /// Downloads to fileLocal by posting the RPCCall JSON to the download URL. The raw response
        /// body is copied as-is into a file that File.Create creates or overwrites, with no JSON
        /// parsing.
        /// </summary>
        public void GetFile(string fileLocal, Params.GetFile parameters)
        {
            RPCCall<Params.GetFile> rpccall = new RPCCall<Params.GetFile>();
            rpccall.parameters = parameters;
            rpccall.method = "getfile";

            // Repeats SendRequest's serialization step here because the response is a file body,
            // not a BaseResult.
            MemoryStream stream = new MemoryStream();
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(rpccall.GetType());
            serializer.WriteObject(stream, rpccall);
            stream.Seek(0L, SeekOrigin.Begin);


            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(this.urlDownload);
            httpWebRequest.ContentType = "application/json";
            httpWebRequest.Method = "POST";
            // GetBuffer can be longer than the data, so only Length bytes are written.
            httpWebRequest.ContentLength = stream.Length;
            using (Stream requestStream = httpWebRequest.GetRequestStream())
                requestStream.Write(stream.GetBuffer(), 0, (int)stream.Length);

            using (HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse())
            using (FileStream fileStream = File.Create(fileLocal))
                response.GetResponseStream().CopyTo(fileStream);
        }

        /// <summary>
        /// Uploads the local file with WebClient.UploadFile as a multipart POST to urlUpload, which
        /// Login must have set. The returned bytes are then parsed as a BaseResult&lt;SendFile&gt;.
        /// </summary>
        public BaseResult<SendFile> SendFile(string fileName)
        {
            WebClient webClient = new WebClient();
            // UploadFile returns the whole response body as a byte array, wrapped in a
            // MemoryStream for the deserializer.
            MemoryStream stream = new MemoryStream(webClient.UploadFile(urlUpload, fileName));
            DataContractJsonSerializer jsonSerializer = new DataContractJsonSerializer(typeof(BaseResult<SendFile>));
            return (BaseResult<Results.SendFile>)jsonSerializer.ReadObject(stream);
        }

        public BaseResult<Results.TaskList> TaskList(Params.TaskList parameters)
        {
            RPCCall<Params.TaskList> rpccall = new RPCCall<Params.TaskList>();
            rpccall.parameters = parameters;
            rpccall.method = "task_list";
            // The method name must match the server's spelling, here with an underscore.
            return this.SendRequest<Params.TaskList, Results.TaskList>(rpccall);
        }


        /// <summary>
        /// Shared path of every JSON RPC: serialize the envelope, POST it to url, and deserialize
        /// the whole response as BaseResult&lt;TResult&gt;. The result member takes the TResult
        /// shape.
        /// </summary>
        private BaseResult<TResult> SendRequest<TParam, TResult>(RPCCall<TParam> rpccall)
        {
            MemoryStream memoryStream = new MemoryStream();
            // The serializer is built from the runtime closed generic type, so the parameters are
            // written with their own data contract.
            DataContractJsonSerializer jsonSerializer = new DataContractJsonSerializer(rpccall.GetType());
            jsonSerializer.WriteObject(memoryStream, rpccall);
            memoryStream.Seek(0L, SeekOrigin.Begin);

            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(this.url);
            httpWebRequest.ContentType = "application/json";
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentLength = memoryStream.Length;

            // Turns off the Expect: 100-continue handshake for this server's service point, so the
            // body is sent at once rather than after an interim reply.
            ServicePointManager.FindServicePoint(new Uri(this.url)).Expect100Continue = false;

            using (Stream requestStream = httpWebRequest.GetRequestStream())
                requestStream.Write(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);

            BaseResult<TResult> baseResult;
            // Non-success HTTP statuses make GetResponse throw WebException, so such errors arrive
            // as exceptions rather than in err.
            using (HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse())
            {
                // A second serializer is needed because the reply type differs from the request
                // type.
                jsonSerializer = new DataContractJsonSerializer(typeof(BaseResult<TResult>));
                baseResult = (BaseResult<TResult>)jsonSerializer.ReadObject(response.GetResponseStream());
            }

            return baseResult;
        }

        /// <summary>
        /// Accepts any certificate that passes normal validation. Otherwise it accepts one only
        /// when its Subject equals one fixed distinguished-name string, whatever the chain or
        /// policy error.
        /// </summary>
        private static bool customCertificateValidation(object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors error)
        {
            if (error == SslPolicyErrors.None)
                return true;
            return cert != null && cert.Subject == "E=ca@tm-server.example, CN=www.tm-server.example, OU=CA, O=\"Example Language Services Ltd\", L=Sampleville, S=NRW, C=DE";
        }


        /// <summary>
        /// Parameters for group list
        /// grouplist(wgid, fields, deleted, transform)
        /// All these parameters are optional and may be omitted.
        /// The parameters wgid, fields, and deleted are ignored, when an existing session is present. 
        /// But the parameter "transform" is well respected with an existing session.
        /// </summary>
        public BaseResult<GroupListR> grouplist(Params.GroupList parameters)
        {
            RPCCall<Params.GroupList> rpccall = new RPCCall<Params.GroupList>();
            rpccall.parameters = parameters;
            // These list calls use lowercase method names without underscores, unlike object_get
            // and task_list.
            rpccall.method = "grouplist";
            return this.SendRequest<Params.GroupList, Results.GroupListR>(rpccall);
        }

        /// <summary>
        /// Parameters for projectlist
        /// projectlist(wgid, permission, fields, deleted, transform)
        /// All these parameters are optional and may be omitted. 
        /// The parameters wgid, permission, fields, and deleted are ignored, when an existing session is present. 
        /// But the parameter "transform" is well respected with an existing session.
        /// </summary>
        public BaseResult<ProjectListR> projectlist(Params.ProjectList parameters)
        {
            RPCCall<Params.ProjectList> rpccall = new RPCCall<Params.ProjectList>();
            rpccall.parameters = parameters;
            // The reply entries come back untyped; see ProjectListR.
            rpccall.method = "projectlist";
            return this.SendRequest<Params.ProjectList, Results.ProjectListR>(rpccall);
        }

        /// <summary>
        /// permlist(type, internal_names)
        /// The following parameters are supported:
        /// type: Format to use (A - all, I - idiom)
        /// internal_names: When 1 or true, internal names will also be output.
        /// </summary>
        public BaseResult<PermissionListR> permlist(Params.PermissionsList parameters)
        {
            RPCCall<Params.PermissionsList> rpccall = new RPCCall<Params.PermissionsList>();
            rpccall.parameters = parameters;
            rpccall.method = "permlist";
            return this.SendRequest<Params.PermissionsList, Results.PermissionListR>(rpccall);
        }

        /// <summary>
        /// rolelist(list_all)
        /// The parameter list_all is optional. If its value is true, all roles are sent back, otherwise only the roles which could be assigned by the logged on user.
        /// </summary>
        public BaseResult<RoleListR> rolelist(Params.RoleList parameters)
        {
            RPCCall<Params.RoleList> rpccall = new RPCCall<Params.RoleList>();
            rpccall.parameters = parameters;
            rpccall.method = "rolelist";
            return this.SendRequest<Params.RoleList, Results.RoleListR>(rpccall);
        }

        /// <summary>
        /// valuestorelist(appname)
        /// </summary>
        public BaseResult<ValueStoreListR> ValueStorelist(Params.ValueStoreList parameters)
        {
            RPCCall<Params.ValueStoreList> rpccall = new RPCCall<Params.ValueStoreList>();
            rpccall.parameters = parameters;
            rpccall.method = "valuestorelist";
            // Reply entries carry an object id, key, comment and crc, not the stored values
            // themselves.
            return this.SendRequest<Params.ValueStoreList, Results.ValueStoreListR>(rpccall);
        }

    }
}
