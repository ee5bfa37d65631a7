// STAND-IN: not the vendor's licence service, which can't be had here. A SOAP 1.1 endpoint on
// 127.0.0.1 at the port given on the command line, for the two calls of the LicenseProxy client
// (GetDemoLicense, GetLicense). It prints each request's values on a line of its own and answers
// every request with a SOAP Fault that refuses the licence: it never issues one.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Xml.Linq;

namespace LicenseServiceStandIn
{
    static class Program
    {
        static void Main(string[] args)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + int.Parse(args[0]) + "/");
            listener.Start();
            Console.WriteLine("Listening on " + listener.Prefixes.First());
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string reason;
                try
                {
                    XElement call = XDocument.Load(context.Request.InputStream).Descendants().First(e => e.Name.LocalName == "Body").Elements().First();
                    Console.WriteLine(call.Name.LocalName + " " + string.Join(" ", call.Elements().Select(e => e.Name.LocalName + "=" + e.Value)));
                    reason = Refusal(call);
                }
                catch (Exception ex)
                {
                    reason = "Not a SOAP request: " + ex.Message;
                }
                Respond(context.Response, reason);
            }
        }

        static string Refusal(XElement call)
        {
            Func<string, string> value = name => (string)call.Elements().FirstOrDefault(e => e.Name.LocalName == name);
            switch (call.Name.LocalName)
            {
                case "GetDemoLicense":
                    return "No trial license is issued for product '" + value("productId") + "' to " + value("email") + ".";
                case "GetLicense":
                    return "The license code '" + value("licenseCode") + "' is not valid.";
            }
            return "Unknown operation " + call.Name.LocalName + ".";
        }

        static void Respond(HttpListenerResponse response, string reason)
        {
            byte[] body = Encoding.UTF8.GetBytes(
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><soap:Fault>" +
                "<faultcode>soap:Client</faultcode><faultstring>" + SecurityElement.Escape(reason) + "</faultstring>" +
                "</soap:Fault></soap:Body></soap:Envelope>");
            response.StatusCode = 500;
            response.ContentType = "text/xml; charset=utf-8";
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }
    }
}
