// Stand-in for FCM's send service (not the service): WebRequest.RegisterPrefix hands it the
// requests to the address notificacao.cs posts to. It answers each POST as the service does, with
// the count of messages taken, and keeps each JSON body so a test can read what was pushed. While a
// test sets ForaDoAr, a request fails as when the service cannot be reached.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

namespace FcmStandIn
{
    public sealed class FcmStandIn : IWebRequestCreate
    {
        public const string Endereco = "https://fcm.googleapis.com/fcm/send";

        /// <summary>
        /// The JSON bodies received, oldest first.
        /// </summary>
        public static readonly List<string> Enviados = new List<string>();

        public static bool ForaDoAr;

        public static void Registrar()
        {
            WebRequest.RegisterPrefix(Endereco, new FcmStandIn());
        }

        public WebRequest Create(Uri uri)
        {
            return new Pedido(uri);
        }

        private sealed class Pedido : WebRequest
        {
            private readonly Uri uri;
            private readonly MemoryStream corpo = new MemoryStream();
            private WebHeaderCollection headers = new WebHeaderCollection();

            public Pedido(Uri uri)
            {
                this.uri = uri;
            }

            public override Uri RequestUri { get { return uri; } }
            public override string Method { get; set; }
            public override string ContentType { get; set; }
            public override long ContentLength { get; set; }
            public override WebHeaderCollection Headers { get { return headers; } set { headers = value; } }

            public override Stream GetRequestStream()
            {
                if (ForaDoAr) throw new WebException("Unable to connect to the remote server", WebExceptionStatus.ConnectFailure);
                return corpo;
            }

            public override WebResponse GetResponse()
            {
                string json = Encoding.UTF8.GetString(corpo.ToArray());
                Dictionary<string, object> mensagem = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(json);
                lock (Enviados)
                {
                    Enviados.Add(json);
                }
                int destinos = mensagem.ContainsKey("registration_ids") ? ((ICollection)mensagem["registration_ids"]).Count : 1;
                List<object> resultados = new List<object>();
                for (int i = 0; i < destinos; i++)
                {
                    resultados.Add(new { message_id = "0:" + Guid.NewGuid().ToString("N") });
                }
                string resposta = new JavaScriptSerializer().Serialize(new { multicast_id = DateTime.Now.Ticks, success = destinos, failure = 0, canonical_ids = 0, results = resultados });
                return new Resposta(Encoding.UTF8.GetBytes(resposta));
            }
        }

        private sealed class Resposta : WebResponse
        {
            private readonly byte[] corpo;

            public Resposta(byte[] corpo)
            {
                this.corpo = corpo;
            }

            public override long ContentLength { get { return corpo.Length; } set { } }
            public override string ContentType { get { return "application/json; charset=UTF-8"; } set { } }

            public override Stream GetResponseStream()
            {
                return new MemoryStream(corpo);
            }
        }
    }
}
