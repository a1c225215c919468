/*
 * Calls a remote update web service over SOAP and returns its replies as plain objects.
 * ServiceMain exposes each service operation in three forms: a blocking call, and a Begin/End pair
 * for asynchronous use. Every form packs its arguments into an object array in the order the
 * service expects. It takes the reply's first element and casts it to the return type. UpdateInfo
 * is the reply shape for the update queries, filled from the XML response by field name. The
 * endpoint address is fixed in the constructor, but Url can be changed on an instance before any
 * call.
 */
namespace Pocket_Seller.UpdateServer {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ServiceMainSoap", Namespace="http://tempuri.org/")]
    public partial class ServiceMain : System.Web.Services.Protocols.SoapHttpClientProtocol {
        /// <remarks/>
        public ServiceMain() {
            #region ustawienie URL
            // Each Invoke and BeginInvoke reads Url, so assigning it after construction redirects
            // every later call.
            this.Url = "http://localhost/AUpdate/ServiceMain.asmx";
            #endregion
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/HelloWorld", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string HelloWorld() {
            // No arguments are sent; the single result element is cast straight to string.
            object[] results = this.Invoke("HelloWorld", new object[0]);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginHelloWorld(System.AsyncCallback callback, object asyncState) {
            // Starts the call without blocking; the returned IAsyncResult must later go to
            // EndHelloWorld to obtain the string or the call's failure.
            return this.BeginInvoke("HelloWorld", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public string EndHelloWorld(System.IAsyncResult asyncResult) {
            // Waits for the reply if it has not arrived, and rethrows any error raised by the
            // call.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetUpdateInfo", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public UpdateInfo GetUpdateInfo(string App, string Cpu, string Ver) {
            // App, Cpu and Ver are sent in this order as the operation's three arguments; the
            // deserialized UpdateInfo is the only result element.
            object[] results = this.Invoke("GetUpdateInfo", new object[] {
                        App,
                        Cpu,
                        Ver});
            return ((UpdateInfo)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetUpdateInfo(string App, string Cpu, string Ver, System.AsyncCallback callback, object asyncState) {
            // Same arguments as GetUpdateInfo, but the call runs in the background and is finished
            // with EndGetUpdateInfo.
            return this.BeginInvoke("GetUpdateInfo", new object[] {
                        App,
                        Cpu,
                        Ver}, callback, asyncState);
        }
        
        /// <remarks/>
        public UpdateInfo EndGetUpdateInfo(System.IAsyncResult asyncResult) {
            // The result must come from BeginGetUpdateInfo so that the first element is an
            // UpdateInfo.
            object[] results = this.EndInvoke(asyncResult);
            return ((UpdateInfo)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetUpdateInfoExt", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public UpdateInfo GetUpdateInfoExt(string App, string Cpu, string Ver, string NrSer, string NrLic, string FrmNazwa, string FrmAdres1, string FrmAdres2, string FrmNip) {
            // The nine values are sent in exactly this order; one that is null is left out.
            object[] results = this.Invoke("GetUpdateInfoExt", new object[] {
                        App,
                        Cpu,
                        Ver,
                        NrSer,
                        NrLic,
                        FrmNazwa,
                        FrmAdres1,
                        FrmAdres2,
                        FrmNip});
            // The reply's only element is the deserialized UpdateInfo.
            return ((UpdateInfo)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetUpdateInfoExt(string App, string Cpu, string Ver, string NrSer, string NrLic, string FrmNazwa, string FrmAdres1, string FrmAdres2, string FrmNip, System.AsyncCallback callback, object asyncState) {
            // Asynchronous form of GetUpdateInfoExt with the same nine arguments in the same
            // order; finish it with EndGetUpdateInfoExt.
            return this.BeginInvoke("GetUpdateInfoExt", new object[] {
                        App,
                        Cpu,
                        Ver,
                        NrSer,
                        NrLic,
                        FrmNazwa,
                        FrmAdres1,
                        FrmAdres2,
                        FrmNip}, callback, asyncState);
        }
        
        /// <remarks/>
        public UpdateInfo EndGetUpdateInfoExt(System.IAsyncResult asyncResult) {
            // Blocks until the reply is complete, then unwraps the UpdateInfo just as the blocking
            // call does.
            object[] results = this.EndInvoke(asyncResult);
            return ((UpdateInfo)(results[0]));
        }

    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class UpdateInfo {
        
        /// <remarks/>
        public string Url;
        
        /// <remarks/>
        public bool IsAvaible;
        
        /// <remarks/>
        public string NewVersion;
    }
}
