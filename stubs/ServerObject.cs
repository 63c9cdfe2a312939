// A stand-in for the build automation server's builder and application objects, which this
// machine does not have, nor Windows COM. Each serves the connection point of its event interface
// as a native COM object and keeps the sinks advised on it, so the caller can play the server and
// call them. It is not the server: it raises no event by itself.
namespace VisBuildSvr.Stubs {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    public abstract class ServerObject : IConnectionPointContainer {
        const int E_NOTIMPL = unchecked((int)0x80004001);
        const int E_NOINTERFACE = unchecked((int)0x80004002);
        const int CONNECT_E_NOCONNECTION = unchecked((int)0x80040200);
        static readonly Guid IID_IUnknown = new Guid("00000000-0000-0000-C000-000000000046");

        delegate int QueryInterfaceMethod(IntPtr self, ref Guid iid, out IntPtr result);
        delegate int CountMethod(IntPtr self);
        delegate int AdviseMethod(IntPtr self, IntPtr sink, out int cookie);
        delegate int UnadviseMethod(IntPtr self, int cookie);
        delegate int NotImplementedMethod(IntPtr self, IntPtr result);

        // IUnknown's slots, then IConnectionPoint's in its order: GetConnectionInterface,
        // GetConnectionPointContainer, Advise, Unadvise, EnumConnections. Kept here so the
        // function pointers stay valid.
        static readonly Delegate[] slots = {
            new QueryInterfaceMethod(QueryInterface),
            new CountMethod(AddRef),
            new CountMethod(Release),
            new NotImplementedMethod(NotImplemented),
            new NotImplementedMethod(NotImplemented),
            new AdviseMethod(Advise),
            new UnadviseMethod(Unadvise),
            new NotImplementedMethod(NotImplemented)
        };
        static readonly IntPtr vtable = MakeVtable();
        // The server object of each live connection point; also the lock for all their state.
        static readonly Dictionary<IntPtr, ServerObject> owners = new Dictionary<IntPtr, ServerObject>();

        readonly Guid sinkInterface;
        readonly SortedDictionary<int, object> sinks = new SortedDictionary<int, object>();
        int lastCookie;
        int references;
        IntPtr connectionPoint;

        protected ServerObject(Type sinkInterface) {
            this.sinkInterface = sinkInterface.GUID;
        }

        /// <summary>
        /// How many times FindConnectionPoint was called.
        /// </summary>
        public int Lookups { get; private set; }

        /// <summary>
        /// Whether anyone still holds a reference to the connection point.
        /// </summary>
        public bool ConnectionPointHeld {
            get { lock (owners) return connectionPoint != IntPtr.Zero; }
        }

        /// <summary>
        /// The sinks advised and not unadvised, in the order advised.
        /// </summary>
        protected IList<T> AdvisedSinks<T>() {
            lock (owners) return sinks.Values.Cast<T>().ToList();
        }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) {
            IntPtr self;
            lock (owners) {
                Lookups++;
                if (riid != sinkInterface) {
                    throw new COMException("No connection point for " + riid, CONNECT_E_NOCONNECTION);
                }
                if (connectionPoint == IntPtr.Zero) {
                    connectionPoint = Marshal.AllocHGlobal(IntPtr.Size);
                    Marshal.WriteIntPtr(connectionPoint, vtable);
                    owners.Add(connectionPoint, this);
                }
                self = connectionPoint;
                references++;
            }
            // The wrapper takes references of its own; this one was only held until it did.
            ppCP = (IConnectionPoint)Marshal.GetObjectForIUnknown(self);
            Release(self);
        }

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) {
            throw new NotImplementedException();
        }

        static IntPtr MakeVtable() {
            IntPtr table = Marshal.AllocHGlobal(slots.Length * IntPtr.Size);
            for (int i = 0; i < slots.Length; i++) {
                Marshal.WriteIntPtr(table, i * IntPtr.Size, Marshal.GetFunctionPointerForDelegate(slots[i]));
            }
            return table;
        }

        static int QueryInterface(IntPtr self, ref Guid iid, out IntPtr result) {
            if (iid != IID_IUnknown && iid != typeof(IConnectionPoint).GUID) {
                result = IntPtr.Zero;
                return E_NOINTERFACE;
            }
            AddRef(self);
            result = self;
            return 0;
        }

        static int AddRef(IntPtr self) {
            lock (owners) return ++owners[self].references;
        }

        static int Release(IntPtr self) {
            lock (owners) {
                ServerObject owner = owners[self];
                if (--owner.references == 0) {
                    owners.Remove(self);
                    owner.connectionPoint = IntPtr.Zero;
                    Marshal.FreeHGlobal(self);
                }
                return owner.references;
            }
        }

        static int Advise(IntPtr self, IntPtr sink, out int cookie) {
            object helper = Marshal.GetObjectForIUnknown(sink);
            lock (owners) {
                ServerObject owner = owners[self];
                cookie = ++owner.lastCookie;
                owner.sinks.Add(cookie, helper);
            }
            return 0;
        }

        static int Unadvise(IntPtr self, int cookie) {
            lock (owners) return owners[self].sinks.Remove(cookie) ? 0 : CONNECT_E_NOCONNECTION;
        }

        static int NotImplemented(IntPtr self, IntPtr result) {
            return E_NOTIMPL;
        }
    }

    /// <summary>
    /// The builder object: serves the connection point of BuilderEvents.
    /// </summary>
    public sealed class BuilderStandIn : ServerObject {
        public BuilderStandIn() : base(typeof(BuilderEvents)) {
        }

        public IList<BuilderEvents> Sinks {
            get { return AdvisedSinks<BuilderEvents>(); }
        }
    }

    /// <summary>
    /// The application object: serves the connection point of ApplicationEvents.
    /// </summary>
    public sealed class ApplicationStandIn : ServerObject {
        public ApplicationStandIn() : base(typeof(ApplicationEvents)) {
        }

        public IList<ApplicationEvents> Sinks {
            get { return AdvisedSinks<ApplicationEvents>(); }
        }
    }
}
