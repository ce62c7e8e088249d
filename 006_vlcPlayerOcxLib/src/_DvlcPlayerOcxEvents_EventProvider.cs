/*
 * Exposes the COM event interface _DvlcPlayerOcxEvents as a .NET DBClick event. Each subscription
 * creates a sink helper, advises it on the connection point and keeps it in a list together with
 * its delegate. The connection point is looked up on the first subscription. It is released when
 * the last subscriber is removed, or in Cleanup. Every access to the connection point and the sink
 * list happens under a Monitor lock on this instance.
 */
namespace vlcPlayerOcxLib {
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    
    
    internal sealed partial class _DvlcPlayerOcxEvents_EventProvider : vlcPlayerOcxLib._DvlcPlayerOcxEvents_Event, System.IDisposable {
        
        /// <summary>
        /// Set once by the constructor and read only by Init to find the connection point.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Holds one sink helper per add call. It is null before the first add and again after the
        /// last remove or Cleanup.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Null also means "not initialized": the add accessor checks it to decide whether to call
        /// Init.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Finds the connection point by the GUID of _DvlcPlayerOcxEvents and starts an empty sink
        /// list, so the two fields always become non-null together.
        /// </summary>
        private void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmpConnectionPoint = null;
            System.Guid tmpIID = typeof(_DvlcPlayerOcxEvents).GUID;
            this.m_ConnectionPointContainer.FindConnectionPoint(ref tmpIID, out tmpConnectionPoint);
            this.m_ConnectionPoint = tmpConnectionPoint;
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        public event _DvlcPlayerOcxEvents_DBClickEventHandler DBClick {
            add {
                bool lockTaken = false;
                try {
                    // Passing lockTaken lets the finally block call Exit only if Enter actually
                    // acquired the lock.
                    System.Threading.Monitor.Enter(this, ref lockTaken);
                    if ((this.m_ConnectionPoint == null)) {
                        this.Init();
                    }
                    // Every add gets its own helper and its own Advise, so a delegate added twice
                    // is advised twice.
                    vlcPlayerOcxLib._DvlcPlayerOcxEvents_SinkHelper tmpSinkHelper = new vlcPlayerOcxLib._DvlcPlayerOcxEvents_SinkHelper();
                    // The cookie is kept so the remove accessor can Unadvise this exact sink.
                    this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpSinkHelper.m_dwCookie);
                    tmpSinkHelper.m_DBClickDelegate = value;
                    this.m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
                finally {
                    if (lockTaken) {
                        System.Threading.Monitor.Exit(this);
                    }
                }
            }
        
            remove {
                bool lockTaken = false;
                try {
                    System.Threading.Monitor.Enter(this, ref lockTaken);
                    int numSinks;
                    // The list is null if nothing was ever added or the last sink was removed, so
                    // a remove in those states does nothing.
                    if ((this.m_aEventSinkHelpers != null)) {
                        numSinks = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        for (
                        ; (index < numSinks); 
                        index = (index + 1)) {
                            vlcPlayerOcxLib._DvlcPlayerOcxEvents_SinkHelper tmpSinkHelper = ((vlcPlayerOcxLib._DvlcPlayerOcxEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            // Only the first matching helper is removed; a delegate added twice
                            // needs two removes.
                            if (((tmpSinkHelper.m_DBClickDelegate != null) 
                                        && (tmpSinkHelper.m_DBClickDelegate.Equals(value) == true))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                // numSinks is the count taken before RemoveAt, so a value above 1
                                // means other sinks remain. For example, removing one of 3 sinks
                                // leaves 2, and the connection point is kept.
                                if ((numSinks > 1)) {
                                    break;
                                }
                                // The last subscriber has left: release the connection point and clear
                                // both fields, so a later add runs Init again.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
                finally {
                    if (lockTaken) {
                        System.Threading.Monitor.Exit(this);
                    }
                }
            }
        }
        
        public _DvlcPlayerOcxEvents_EventProvider(object pContainer) {
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(pContainer));
        }
        
        /// <summary>
        /// Unadvises every sink and releases the connection point; the finalizer and Dispose
        /// both run it.
        /// </summary>
        private void Cleanup() {
            bool lockTaken = false;
            // Any exception from Unadvise or ReleaseComObject is caught and ignored, so Cleanup
            // never throws; the fields keep whatever values they had when the exception occurred.
            try {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // A null connection point means there is nothing to unadvise, so a repeated
                // Cleanup does nothing.
                if ((this.m_ConnectionPoint != null)) {
                    int numSinks = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    for (
                    ; (index < numSinks); 
                    index = (index + 1)) {
                        vlcPlayerOcxLib._DvlcPlayerOcxEvents_SinkHelper tmpSinkHelper = ((vlcPlayerOcxLib._DvlcPlayerOcxEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                        this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    this.m_ConnectionPoint = null;
                    this.m_aEventSinkHelpers = null;
                }
            }
            catch (System.Exception ) {
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        ~_DvlcPlayerOcxEvents_EventProvider() {
            this.Cleanup();
        }
        
        public void Dispose() {
            this.Cleanup();
            // Cleanup has already released the COM resources, so the finalizer has no work left to
            // do.
            System.GC.SuppressFinalize(this);
        }
    }
}
