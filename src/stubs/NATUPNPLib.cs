// Replacement for the Windows UPnP NAT COM interop (NATUPNPLib, hnetcfg.dll, ProgID "HNetCfg.NATUPnP").
// The original program referenced the COM type library; here only the members that UDP_tool.InitUPNP uses
// are declared. They work over the real COM class (late bound) where it is registered; where it is not
// (or on a system without UPnP), StaticPortMappingCollection is null, as the real class gives when no
// UPnP router is found.
using System;
using System.Reflection;

namespace NATUPNPLib
{
    /// <summary>
    /// Static port mappings of the UPnP router (IStaticPortMappingCollection)
    /// </summary>
    public interface IStaticPortMappingCollection
    {
        /// <summary>
        /// Adds a port mapping; returns the COM IStaticPortMapping object
        /// </summary>
        object Add(int lExternalPort, string bstrProtocol, int lInternalPort, string bstrInternalClient, bool bEnabled, string bstrDescription);
    }

    public class UPnPNATClass
    {
        private const string ProgID = "HNetCfg.NATUPnP";
        private readonly object nat;

        public UPnPNATClass()
        {
            Type t = null;
            try
            {
                t = Type.GetTypeFromProgID(ProgID, false);
            }
            catch (Exception)
            {
                t = null;
            }
            if (t != null)
                nat = Activator.CreateInstance(t);
        }

        public IStaticPortMappingCollection StaticPortMappingCollection
        {
            get
            {
                if (nat == null)
                    return null;
                object coll = nat.GetType().InvokeMember("StaticPortMappingCollection", BindingFlags.GetProperty, null, nat, null);
                return coll == null ? null : new ComStaticPortMappingCollection(coll);
            }
        }

        private class ComStaticPortMappingCollection : IStaticPortMappingCollection
        {
            private readonly object coll;

            public ComStaticPortMappingCollection(object coll)
            {
                this.coll = coll;
            }

            public object Add(int lExternalPort, string bstrProtocol, int lInternalPort, string bstrInternalClient, bool bEnabled, string bstrDescription)
            {
                return coll.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, coll,
                    new object[] { lExternalPort, bstrProtocol, lInternalPort, bstrInternalClient, bEnabled, bstrDescription });
            }
        }
    }
}
