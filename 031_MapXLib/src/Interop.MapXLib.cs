/*
 * Connects .NET event handlers to a COM object's connection point for the CMapXEvents outgoing
 * interface. The constructor stores the event source as an IConnectionPointContainer. The first
 * add_ call for any event runs Init, which looks up one connection point by a fixed interface ID
 * and creates the shared list of sink helpers. Each add_ call advises a new CMapXEvents_SinkHelper
 * on that connection point and keeps it, with its cookie and one delegate, in the list; each
 * remove_ call drops and unadvises the first helper holding an equal delegate for its event. When
 * a removal takes out the only remaining helper, the connection point is released and both fields
 * return to null, so the next add_ starts over through Init; all add_ and remove_ methods
 * serialize on a monitor taken on the provider instance.
 */
namespace MapXLib {
    using System.Collections;
	using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System;
    
    internal sealed partial class CMapXEvents_EventProvider : CMapXEvents_Event, System.IDisposable {
        
        /// <summary>
        /// Set once in the constructor and never reassigned, so Init can run again after a teardown
        /// and look up the connection point anew from the same container.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Shared by all 26 events: each entry is one CMapXEvents_SinkHelper from a single add_
        /// call, holding one cookie and one delegate. It is null before the first add_ and after
        /// the last helper is removed, which the remove_ methods test before searching.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Null means not connected: every add_ tests it to decide whether to call Init, and a
        /// remove_ that takes out the only remaining helper releases the COM reference and sets it
        /// back to null.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Looks up the connection point and starts a fresh, empty helper list; the add_ methods
        /// call it under the monitor only while m_ConnectionPoint is null, so an existing list of
        /// advised helpers is not replaced.
        /// </summary>
        private void Init() {
            IConnectionPoint pCP = null;
            // The 16 bytes form the ID of the outgoing event interface passed to
            // FindConnectionPoint; the Guid(byte[]) constructor requires exactly 16 bytes and
            // reads them in its own field order, so editing or reordering any byte selects a
            // different interface.
            Guid g = new System.Guid(new byte[] {
                        (byte)152,
                        (byte)209,
                        (byte)110,
                        (byte)157,
                        (byte)16,
                        (byte)89,
                        (byte)210,
                        (byte)17,
                        (byte)152,
                        (byte)166,
                        (byte)0,
                        (byte)160,
                        (byte)201,
                        (byte)116,
                        (byte)44,
                        (byte)202});
            // FindConnectionPoint asks the container for the connection point of that interface.
            // In this ComTypes signature a failing HRESULT surfaces as an exception, which leaves
            // m_ConnectionPoint and the list unchanged, and the calling add_ method's finally
            // block still exits the monitor.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref g, out pCP);
            // The cast does not change the type; storing pCP in this field is what makes later
            // add_ calls skip Init.
            this.m_ConnectionPoint = ((IConnectionPoint)(pCP));
            // Created only after the connection point is stored, so a failed lookup leaves the
            // list as it was, which is null on first use or after a teardown.
            this.m_aEventSinkHelpers = new ArrayList();
        }
        
        /// <summary>
        /// Registers one Click handler. It ensures the connection point exists, advises a new sink
        /// helper on it, then records the cookie and the delegate in that helper and keeps it in
        /// the shared list, so remove_Click can find and unadvise it.
        /// </summary>
        public void add_Click(CMapXEvents_ClickEventHandler value) {
            // Locks on the provider itself, the same monitor every add_ and remove_ method takes,
            // so the Init, Advise and list updates of one call never interleave with those of
            // another.
            System.Threading.Monitor.Enter(this);
            try {
                // Lazy connection: the first subscription of any event type, or the first one
                // after a teardown, lands here.
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                // One helper per add call: subscribing the same handler twice yields two helpers
                // with two cookies, and each remove_Click call takes out only one of them.
                MapXLib.CMapXEvents_SinkHelper sinkHelper = new MapXLib.CMapXEvents_SinkHelper();
                int cookie = 0;
                // Advise hands the helper to the COM source as the event sink and returns a cookie
                // identifying this connection; if it throws, the helper is not stored and the
                // finally block still releases the monitor.
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                // The cookie has to be kept, because Unadvise in remove_Click needs exactly this
                // value to disconnect the sink.
                sinkHelper.m_dwCookie = cookie;
                // Only the Click field is set on this helper; the remove_ methods of other events
                // check their own fields for null first, so they skip it.
                sinkHelper.m_ClickDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Unsubscribes one Click handler by scanning the shared list in order for the first helper
        /// whose Click delegate equals value, meaning the same target and method under delegate
        /// equality. It removes that helper and unadvises its cookie; if nothing matches, or no
        /// handler was ever added, the method returns without any effect.
        /// </summary>
        public void remove_Click(CMapXEvents_ClickEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                // Null when nothing is subscribed or after a teardown; this check makes the method
                // a no-op then, rather than touching a null list or connection point.
                if ((this.m_aEventSinkHelpers != null)) {
                    // limit is read once, before any removal, and counts helpers of every event
                    // type, not just Click.
                    int limit = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Guards the do-while shape of the loop below: with an empty list, the first
                    // indexing would be out of range.
                    if (0 < limit) {
                        while (true) {
                            MapXLib.CMapXEvents_SinkHelper sinkHelper = ((MapXLib.CMapXEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            // The null test comes first because helpers for other events leave
                            // this field unset. Equals on the stored delegate then compares it
                            // with value; a null value never matches.
                            if (((sinkHelper.m_ClickDelegate != null) 
                                        && sinkHelper.m_ClickDelegate.Equals(value))) {
                                // The helper leaves the list before Unadvise runs, and the loop
                                // stops right after, so the shifting of later entries does not
                                // disturb the scan.
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                // Disconnects the sink using the cookie recorded when it was
                                // advised.
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // limit is the count before removal and a match was found, so
                                // limit <= 1 means this helper was the only one of any event type.
                                // Example: a list of [Click, MouseMove] gives limit 2, so removing
                                // Click keeps the connection; a later remove_MouseMove sees limit
                                // 1 and tears down.
                                if ((limit <= 1)) {
                                    // Releases the runtime callable wrapper's reference to the
                                    // connection point; nulling both fields afterwards makes the
                                    // next add_ of any event go through Init again.
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                // Only the first match is removed per call.
                                break;
                            }
                            // Advances the scan and stops once every entry counted in limit has
                            // been checked. Example: limit 3 with no match checks indexes 0, 1 and
                            // 2, then index becomes 3, 3 < 3 is false, and the loop breaks.
                            index = (index + 1);
                            if ((index < limit)) {
                            }
                            else {
                                break;
                            }
                        }
                    }
                }
            }
            finally {
                // Runs on every path, including exceptions from Unadvise or ReleaseComObject, so
                // the monitor taken above is released.
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Same subscription steps as add_Click, with the delegate stored in the helper's DblClick
        /// field. The list and connection point are common to all events, so a DblClick
        /// subscription also keeps the connection in place for Click handlers.
        /// </summary>
        public void add_DblClick(CMapXEvents_DblClickEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                MapXLib.CMapXEvents_SinkHelper sinkHelper = new MapXLib.CMapXEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                // Set after Advise has returned, together with the cookie, so a helper only
                // reaches the list carrying both values.
                sinkHelper.m_DblClickDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes the first helper whose DblClick delegate equals value and unadvises it; helpers
        /// registered for other events are skipped by the null check on their unset DblClick field.
        /// </summary>
        public void remove_DblClick(CMapXEvents_DblClickEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int limit = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < limit) {
                        while (true) {
                            MapXLib.CMapXEvents_SinkHelper sinkHelper = ((MapXLib.CMapXEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if (((sinkHelper.m_DblClickDelegate != null) 
                                        && sinkHelper.m_DblClickDelegate.Equals(value))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // Tears down only when this was the sole helper in the list; with
                                // a Click helper still present, for instance, limit is 2 and the
                                // connection point is kept.
                                if ((limit <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                            if ((index < limit)) {
                            }
                            else {
                                break;
                            }
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes an Error handler with its own sink helper and cookie; if Init or Advise
        /// throws, nothing is added to the list and the exception reaches the caller after the
        /// monitor is exited.
        /// </summary>
        public void add_Error(CMapXEvents_ErrorEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                MapXLib.CMapXEvents_SinkHelper sinkHelper = new MapXLib.CMapXEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_ErrorDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Unsubscribes one Error handler; a handler that was never added, or was already removed,
        /// leaves the list and connection point unchanged because no helper's Error field equals
        /// it.
        /// </summary>
        public void remove_Error(CMapXEvents_ErrorEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int limit = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < limit) {
                        while (true) {
                            MapXLib.CMapXEvents_SinkHelper sinkHelper = ((MapXLib.CMapXEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if (((sinkHelper.m_ErrorDelegate != null) 
                                        && sinkHelper.m_ErrorDelegate.Equals(value))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // Example: a single Error helper gives limit 1; after its removal
                                // the list is empty, so the COM reference is released and both
                                // fields are set to null.
                                if ((limit <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                            if ((index < limit)) {
                            }
                            else {
                                break;
                            }
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Adds a KeyDown subscription. When m_ConnectionPoint is already set, Init is skipped and
        /// the helper joins the existing list, so helpers from all events share one connection
        /// point.
        /// </summary>
        public void add_KeyDown(CMapXEvents_KeyDownEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                MapXLib.CMapXEvents_SinkHelper sinkHelper = new MapXLib.CMapXEvents_SinkHelper();
                int cookie = 0;
                // The cookie returned here belongs to this helper alone; two KeyDown subscriptions
                // receive two cookies and are unadvised separately.
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_KeyDownDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Searches from index 0 upward, so with duplicate KeyDown subscriptions of the same
        /// delegate, the earliest-added helper is removed first.
        /// </summary>
        public void remove_KeyDown(CMapXEvents_KeyDownEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int limit = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < limit) {
                        while (true) {
                            MapXLib.CMapXEvents_SinkHelper sinkHelper = ((MapXLib.CMapXEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if (((sinkHelper.m_KeyDownDelegate != null) 
                                        && sinkHelper.m_KeyDownDelegate.Equals(value))) {
                                // After RemoveAt the loop breaks at once, so the limit read
                                // earlier is never used against the shorter list.
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if ((limit <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                            if ((index < limit)) {
                            }
                            else {
                                break;
                            }
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Creates and advises one sink helper per KeyPress handler; holding the provider's monitor
        /// keeps two concurrent first subscriptions from both running Init.
        /// </summary>
        public void add_KeyPress(CMapXEvents_KeyPressEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                MapXLib.CMapXEvents_SinkHelper sinkHelper = new MapXLib.CMapXEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_KeyPressDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Undoes one add_KeyPress for an equal delegate; the remaining helpers keep their own
        /// cookies and positions relative to each other.
        /// </summary>
        public void remove_KeyPress(CMapXEvents_KeyPressEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int limit = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < limit) {
                        while (true) {
                            MapXLib.CMapXEvents_SinkHelper sinkHelper = ((MapXLib.CMapXEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if (((sinkHelper.m_KeyPressDelegate != null) 
                                        && sinkHelper.m_KeyPressDelegate.Equals(value))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // The list counts helpers of every event, so a KeyPress removal
                                // releases the connection point only when no subscription of any
                                // kind remains.
                                if ((limit <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                            if ((index < limit)) {
                            }
                            else {
                                break;
                            }
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// KeyUp subscription: the connection point is obtained on demand, the helper is advised,
        /// and only then stored with its cookie and delegate.
        /// </summary>
        public void add_KeyUp(CMapXEvents_KeyUpEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                MapXLib.CMapXEvents_SinkHelper sinkHelper = new MapXLib.CMapXEvents_SinkHelper();
                int cookie = 0;
                // Advise precedes storing the helper, so every helper that remove_KeyUp finds in
                // the list carries a cookie from a successful Advise.
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_KeyUpDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes one KeyUp handler. With a null list, that is before any subscription or after a
        /// teardown, the method returns without calling Unadvise.
        /// </summary>
        public void remove_KeyUp(CMapXEvents_KeyUpEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int limit = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < limit) {
                        while (true) {
                            MapXLib.CMapXEvents_SinkHelper sinkHelper = ((MapXLib.CMapXEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if (((sinkHelper.m_KeyUpDelegate != null) 
                                        && sinkHelper.m_KeyUpDelegate.Equals(value))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if ((limit <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                            if ((index < limit)) {
                            }
                            else {
                                break;
                            }
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes a MouseMove handler through its own helper; each add_ call of any event
        /// performs one Advise, so n subscriptions mean n advised sinks on the one connection
        /// point.
        /// </summary>
        public void add_MouseMove(CMapXEvents_MouseMoveEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                MapXLib.CMapXEvents_SinkHelper sinkHelper = new MapXLib.CMapXEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_MouseMoveDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Finds the first helper with a non-null MouseMove delegate equal to value, drops it from
        /// the list, unadvises its cookie, then stops.
        /// </summary>
        public void remove_MouseMove(CMapXEvents_MouseMoveEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int limit = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < limit) {
                        while (true) {
                            MapXLib.CMapXEvents_SinkHelper sinkHelper = ((MapXLib.CMapXEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if (((sinkHelper.m_MouseMoveDelegate != null) 
                                        && sinkHelper.m_MouseMoveDelegate.Equals(value))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // Example: helpers [MouseMove, Click, MouseMove] give limit 3;
                                // removing the MouseMove at index 0 keeps the connection, and the
                                // list becomes [Click, MouseMove].
                                if ((limit <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                            if ((index < limit)) {
                            }
                            else {
                                break;
                            }
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Adds a MouseDown handler; the only difference from the other add_ methods is which
        /// delegate field of the helper receives value.
        /// </summary>
        public void add_MouseDown(CMapXEvents_MouseDownEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                MapXLib.CMapXEvents_SinkHelper sinkHelper = new MapXLib.CMapXEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                // value is stored as given; a null value still creates and advises a helper, which
                // the null check in remove_MouseDown keeps from ever matching.
                sinkHelper.m_MouseDownDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes one MouseDown subscription; no index past the end of the list is read, because
        /// the loop exits once index reaches limit.
        /// </summary>
        public void remove_MouseDown(CMapXEvents_MouseDownEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int limit = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < limit) {
                        while (true) {
                            MapXLib.CMapXEvents_SinkHelper sinkHelper = ((MapXLib.CMapXEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if (((sinkHelper.m_MouseDownDelegate != null) 
                                        && sinkHelper.m_MouseDownDelegate.Equals(value))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // A found match with limit <= 1 means the list held only this
                                // helper, so no other listed sink is advised on the connection
                                // point being released.
                                if ((limit <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                            if ((index < limit)) {
                            }
                            else {
                                break;
                            }
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// MouseUp subscription. Monitor.Enter sits outside the try, so if taking the lock fails,
        /// the finally block does not try to exit a monitor it never entered.
        /// </summary>
        public void add_MouseUp(CMapXEvents_MouseUpEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                MapXLib.CMapXEvents_SinkHelper sinkHelper = new MapXLib.CMapXEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_MouseUpDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Unsubscribes a MouseUp handler using delegate equality, so a different delegate instance
        /// built from the same target and method still matches the stored one.
        /// </summary>
        public void remove_MouseUp(CMapXEvents_MouseUpEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int limit = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < limit) {
                        while (true) {
                            MapXLib.CMapXEvents_SinkHelper sinkHelper = ((MapXLib.CMapXEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if (((sinkHelper.m_MouseUpDelegate != null) 
                                        && sinkHelper.m_MouseUpDelegate.Equals(value))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if ((limit <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                            if ((index < limit)) {
                            }
                            else {
                                break;
                            }
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes a SelectionChanged handler; after a full teardown this runs Init again, which
        /// uses the container stored by the constructor to look up the connection point once more.
        /// </summary>
        public void add_SelectionChanged(CMapXEvents_SelectionChangedEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                MapXLib.CMapXEvents_SinkHelper sinkHelper = new MapXLib.CMapXEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_SelectionChangedDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes the earliest-added helper whose SelectionChanged delegate equals value. When
        /// none matches, index walks up to limit and the loop exits with nothing changed.
        /// </summary>
        public void remove_SelectionChanged(CMapXEvents_SelectionChangedEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int limit = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < limit) {
                        while (true) {
                            MapXLib.CMapXEvents_SinkHelper sinkHelper = ((MapXLib.CMapXEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if (((sinkHelper.m_SelectionChangedDelegate != null) 
                                        && sinkHelper.m_SelectionChangedDelegate.Equals(value))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // Teardown sets m_aEventSinkHelpers to null rather than leaving an
                                // empty list, which makes every remove_ call a no-op until
                                // something is added again.
                                if ((limit <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                            if ((index < limit)) {
                            }
                            else {
                                break;
                            }
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Adds a ResolveDataBind handler. ResolveDataBind and ResolveDataBindEx use separate
        /// delegate fields, so a subscription to one is never matched when removing the other.
        /// </summary>
        public void add_ResolveDataBind(CMapXEvents_ResolveDataBindEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                MapXLib.CMapXEvents_SinkHelper sinkHelper = new MapXLib.CMapXEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_ResolveDataBindDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Unsubscribes one ResolveDataBind handler; only helpers whose ResolveDataBind field was
        /// set by add_ResolveDataBind can match.
        /// </summary>
        public void remove_ResolveDataBind(CMapXEvents_ResolveDataBindEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int limit = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < limit) {
                        while (true) {
                            MapXLib.CMapXEvents_SinkHelper sinkHelper = ((MapXLib.CMapXEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if (((sinkHelper.m_ResolveDataBindDelegate != null) 
                                        && sinkHelper.m_ResolveDataBindDelegate.Equals(value))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if ((limit <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                            if ((index < limit)) {
                            }
                            else {
                                break;
                            }
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// ToolUsed subscription; ToolUsed, PolyToolUsed and AddFeatureToolUsed each have their own
        /// handler type and helper field, and therefore their own add and remove methods.
        /// </summary>
        public void add_ToolUsed(CMapXEvents_ToolUsedEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                MapXLib.CMapXEvents_SinkHelper sinkHelper = new MapXLib.CMapXEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_ToolUsedDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes one ToolUsed handler and unadvises its sink; further ToolUsed subscriptions,
        /// even of equal delegates, stay advised until removed by further calls.
        /// </summary>
        public void remove_ToolUsed(CMapXEvents_ToolUsedEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int limit = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < limit) {
                        while (true) {
                            MapXLib.CMapXEvents_SinkHelper sinkHelper = ((MapXLib.CMapXEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if (((sinkHelper.m_ToolUsedDelegate != null) 
                                        && sinkHelper.m_ToolUsedDelegate.Equals(value))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // Example: a list holding only one ToolUsed helper gives limit 1;
                                // after RemoveAt and Unadvise, the connection point is released
                                // and the provider returns to its unconnected state.
                                if ((limit <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                            if ((index < limit)) {
                            }
                            else {
                                break;
                            }
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Adds a RequestData handler; the helper is appended to the end of the shared list, so
        /// list order follows subscription order across all events.
        /// </summary>
        public void add_RequestData(CMapXEvents_RequestDataEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                MapXLib.CMapXEvents_SinkHelper sinkHelper = new MapXLib.CMapXEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_RequestDataDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes one RequestData handler. The scan uses Equals on the stored delegate, so a
        /// stored multicast delegate matches only a value with an equal invocation list.
        /// </summary>
        public void remove_RequestData(CMapXEvents_RequestDataEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int limit = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < limit) {
                        while (true) {
                            MapXLib.CMapXEvents_SinkHelper sinkHelper = ((MapXLib.CMapXEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if (((sinkHelper.m_RequestDataDelegate != null) 
                                        && sinkHelper.m_RequestDataDelegate.Equals(value))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if ((limit <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                            if ((index < limit)) {
                            }
                            else {
                                break;
                            }
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes a DataMismatch handler with the same lazy connection and per-handler sink as
        /// the other events.
        /// </summary>
        public void add_DataMismatch(CMapXEvents_DataMismatchEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                MapXLib.CMapXEvents_SinkHelper sinkHelper = new MapXLib.CMapXEvents_SinkHelper();
                int cookie = 0;
                // Advise is called while the monitor is held, so no other add_ or remove_ call
                // sees the list between this connection and the Add below.
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_DataMismatchDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes a DataMismatch subscription if an equal delegate is found; otherwise the list,
        /// the cookies and the connection point stay as they were.
        /// </summary>
        public void remove_DataMismatch(CMapXEvents_DataMismatchEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int limit = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < limit) {
                        while (true) {
                            MapXLib.CMapXEvents_SinkHelper sinkHelper = ((MapXLib.CMapXEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if (((sinkHelper.m_DataMismatchDelegate != null) 
                                        && sinkHelper.m_DataMismatchDelegate.Equals(value))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if ((limit <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                            if ((index < limit)) {
                            }
                            else {
                                break;
                            }
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Adds a MapViewChanged handler; a provider disconnected by an earlier remove_ call
        /// reconnects here through Init.
        /// </summary>
        public void add_MapViewChanged(CMapXEvents_MapViewChangedEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                MapXLib.CMapXEvents_SinkHelper sinkHelper = new MapXLib.CMapXEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_MapViewChangedDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Unsubscribes one MapViewChanged handler. A match needs both conditions: a non-null
        /// MapViewChanged field and equality with value.
        /// </summary>
        public void remove_MapViewChanged(CMapXEvents_MapViewChangedEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int limit = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < limit) {
                        while (true) {
                            MapXLib.CMapXEvents_SinkHelper sinkHelper = ((MapXLib.CMapXEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if (((sinkHelper.m_MapViewChangedDelegate != null) 
                                        && sinkHelper.m_MapViewChangedDelegate.Equals(value))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // limit was read before RemoveAt, so a value of 1 here corresponds
                                // to a list that is now empty.
                                if ((limit <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                            if ((index < limit)) {
                            }
                            else {
                                break;
                            }
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// AnnotationAdded subscription: one Advise per call, one cookie per helper, one helper per
        /// list entry.
        /// </summary>
        public void add_AnnotationAdded(CMapXEvents_AnnotationAddedEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                MapXLib.CMapXEvents_SinkHelper sinkHelper = new MapXLib.CMapXEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_AnnotationAddedDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes the first matching AnnotationAdded helper. The list can exist and be empty, for
        /// example when Advise failed right after Init; limit is then 0 and the loop body never
        /// runs.
        /// </summary>
        public void remove_AnnotationAdded(CMapXEvents_AnnotationAddedEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int limit = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < limit) {
                        while (true) {
                            MapXLib.CMapXEvents_SinkHelper sinkHelper = ((MapXLib.CMapXEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if (((sinkHelper.m_AnnotationAddedDelegate != null) 
                                        && sinkHelper.m_AnnotationAddedDelegate.Equals(value))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if ((limit <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                            if ((index < limit)) {
                            }
                            else {
                                break;
                            }
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Adds an AnnotationChanged handler; AnnotationAdded and AnnotationChanged helpers share
        /// the list but not their delegate fields.
        /// </summary>
        public void add_AnnotationChanged(CMapXEvents_AnnotationChangedEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                MapXLib.CMapXEvents_SinkHelper sinkHelper = new MapXLib.CMapXEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_AnnotationChangedDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Unsubscribes one AnnotationChanged handler and disconnects its sink by cookie.
        /// </summary>
        public void remove_AnnotationChanged(CMapXEvents_AnnotationChangedEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int limit = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < limit) {
                        while (true) {
                            MapXLib.CMapXEvents_SinkHelper sinkHelper = ((MapXLib.CMapXEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if (((sinkHelper.m_AnnotationChangedDelegate != null) 
                                        && sinkHelper.m_AnnotationChangedDelegate.Equals(value))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // Example: [AnnotationAdded, AnnotationChanged] gives limit 2;
                                // removing AnnotationChanged at index 1 keeps the connection
                                // point, because the AnnotationAdded helper remains.
                                if ((limit <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                            if ((index < limit)) {
                            }
                            else {
                                break;
                            }
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes a ThemeModifyRequested handler; the monitor is released in the finally block
        /// whether the subscription succeeded or threw.
        /// </summary>
        public void add_ThemeModifyRequested(CMapXEvents_ThemeModifyRequestedEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                MapXLib.CMapXEvents_SinkHelper sinkHelper = new MapXLib.CMapXEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_ThemeModifyRequestedDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes one ThemeModifyRequested handler; the search, the Unadvise and any release of
        /// the connection point all run under the provider's monitor.
        /// </summary>
        public void remove_ThemeModifyRequested(CMapXEvents_ThemeModifyRequestedEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int limit = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < limit) {
                        while (true) {
                            MapXLib.CMapXEvents_SinkHelper sinkHelper = ((MapXLib.CMapXEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if (((sinkHelper.m_ThemeModifyRequestedDelegate != null) 
                                        && sinkHelper.m_ThemeModifyRequestedDelegate.Equals(value))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if ((limit <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                            if ((index < limit)) {
                            }
                            else {
                                break;
                            }
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Adds a DrawUserLayer handler through a new advised sink helper kept in the shared list.
        /// </summary>
        public void add_DrawUserLayer(CMapXEvents_DrawUserLayerEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                MapXLib.CMapXEvents_SinkHelper sinkHelper = new MapXLib.CMapXEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_DrawUserLayerDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Unsubscribes one DrawUserLayer handler. Each iteration casts the list entry to
        /// CMapXEvents_SinkHelper, the only type the add_ methods put in the list.
        /// </summary>
        public void remove_DrawUserLayer(CMapXEvents_DrawUserLayerEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int limit = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < limit) {
                        while (true) {
                            MapXLib.CMapXEvents_SinkHelper sinkHelper = ((MapXLib.CMapXEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if (((sinkHelper.m_DrawUserLayerDelegate != null) 
                                        && sinkHelper.m_DrawUserLayerDelegate.Equals(value))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if ((limit <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                            if ((index < limit)) {
                            }
                            else {
                                break;
                            }
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// PolyToolUsed subscription; the cookie and delegate are stored on the helper only after
        /// Advise has returned.
        /// </summary>
        public void add_PolyToolUsed(CMapXEvents_PolyToolUsedEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                MapXLib.CMapXEvents_SinkHelper sinkHelper = new MapXLib.CMapXEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_PolyToolUsedDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes the first helper holding an equal PolyToolUsed delegate; helpers for ToolUsed
        /// are not considered, since only the PolyToolUsed field is tested.
        /// </summary>
        public void remove_PolyToolUsed(CMapXEvents_PolyToolUsedEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int limit = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < limit) {
                        while (true) {
                            MapXLib.CMapXEvents_SinkHelper sinkHelper = ((MapXLib.CMapXEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if (((sinkHelper.m_PolyToolUsedDelegate != null) 
                                        && sinkHelper.m_PolyToolUsedDelegate.Equals(value))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if ((limit <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                            if ((index < limit)) {
                            }
                            else {
                                break;
                            }
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Adds a MouseWheel handler; like every add_ method, it never removes or replaces existing
        /// helpers.
        /// </summary>
        public void add_MouseWheel(CMapXEvents_MouseWheelEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                MapXLib.CMapXEvents_SinkHelper sinkHelper = new MapXLib.CMapXEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_MouseWheelDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Unsubscribes one MouseWheel handler; when the list exists but no helper matches, index
        /// runs from 0 to limit and the method exits with nothing changed.
        /// </summary>
        public void remove_MouseWheel(CMapXEvents_MouseWheelEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int limit = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < limit) {
                        while (true) {
                            MapXLib.CMapXEvents_SinkHelper sinkHelper = ((MapXLib.CMapXEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if (((sinkHelper.m_MouseWheelDelegate != null) 
                                        && sinkHelper.m_MouseWheelDelegate.Equals(value))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // The release comes after Unadvise, so the sink is disconnected
                                // while the connection point reference is still held.
                                if ((limit <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                            if ((index < limit)) {
                            }
                            else {
                                break;
                            }
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes a MapInitialized handler; if no event has been subscribed yet, this is where
        /// the connection point is first looked up.
        /// </summary>
        public void add_MapInitialized(CMapXEvents_MapInitializedEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                MapXLib.CMapXEvents_SinkHelper sinkHelper = new MapXLib.CMapXEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_MapInitializedDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes one MapInitialized handler and unadvises it.
        /// </summary>
        public void remove_MapInitialized(CMapXEvents_MapInitializedEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int limit = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < limit) {
                        while (true) {
                            MapXLib.CMapXEvents_SinkHelper sinkHelper = ((MapXLib.CMapXEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if (((sinkHelper.m_MapInitializedDelegate != null) 
                                        && sinkHelper.m_MapInitializedDelegate.Equals(value))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // After this branch both m_ConnectionPoint and m_aEventSinkHelpers
                                // are null, the same state as a newly constructed provider.
                                if ((limit <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                            if ((index < limit)) {
                            }
                            else {
                                break;
                            }
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Adds a ResolveDataBindEx handler in its own helper field, kept apart from
        /// ResolveDataBind subscriptions.
        /// </summary>
        public void add_ResolveDataBindEx(CMapXEvents_ResolveDataBindExEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                MapXLib.CMapXEvents_SinkHelper sinkHelper = new MapXLib.CMapXEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_ResolveDataBindExDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Unsubscribes one ResolveDataBindEx handler; matches come only from helpers created by
        /// add_ResolveDataBindEx.
        /// </summary>
        public void remove_ResolveDataBindEx(CMapXEvents_ResolveDataBindExEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int limit = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < limit) {
                        while (true) {
                            MapXLib.CMapXEvents_SinkHelper sinkHelper = ((MapXLib.CMapXEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if (((sinkHelper.m_ResolveDataBindExDelegate != null) 
                                        && sinkHelper.m_ResolveDataBindExDelegate.Equals(value))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if ((limit <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                            if ((index < limit)) {
                            }
                            else {
                                break;
                            }
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// MapDraw subscription. Advise is called on m_ConnectionPoint, which Init has just set if
        /// it was null.
        /// </summary>
        public void add_MapDraw(CMapXEvents_MapDrawEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                MapXLib.CMapXEvents_SinkHelper sinkHelper = new MapXLib.CMapXEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_MapDrawDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes one MapDraw handler; the loop reads the list by position and breaks immediately
        /// after a removal.
        /// </summary>
        public void remove_MapDraw(CMapXEvents_MapDrawEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int limit = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < limit) {
                        while (true) {
                            MapXLib.CMapXEvents_SinkHelper sinkHelper = ((MapXLib.CMapXEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if (((sinkHelper.m_MapDrawDelegate != null) 
                                        && sinkHelper.m_MapDrawDelegate.Equals(value))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if ((limit <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                            if ((index < limit)) {
                            }
                            else {
                                break;
                            }
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Adds an AddFeatureToolUsed handler with its own cookie on the shared connection point.
        /// </summary>
        public void add_AddFeatureToolUsed(CMapXEvents_AddFeatureToolUsedEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                MapXLib.CMapXEvents_SinkHelper sinkHelper = new MapXLib.CMapXEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_AddFeatureToolUsedDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Unsubscribes one AddFeatureToolUsed handler, or does nothing if no delegate stored in
        /// that field equals value.
        /// </summary>
        public void remove_AddFeatureToolUsed(CMapXEvents_AddFeatureToolUsedEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int limit = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < limit) {
                        while (true) {
                            MapXLib.CMapXEvents_SinkHelper sinkHelper = ((MapXLib.CMapXEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if (((sinkHelper.m_AddFeatureToolUsedDelegate != null) 
                                        && sinkHelper.m_AddFeatureToolUsedDelegate.Equals(value))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // Example: with helpers [Click, AddFeatureToolUsed], limit is 2,
                                // so only the AddFeatureToolUsed sink is unadvised and the Click
                                // sink stays connected.
                                if ((limit <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                            if ((index < limit)) {
                            }
                            else {
                                break;
                            }
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes a LabelChanged handler with the same lock, lazy Init, Advise and store
        /// sequence as the other events.
        /// </summary>
        public void add_LabelChanged(CMapXEvents_LabelChangedEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                MapXLib.CMapXEvents_SinkHelper sinkHelper = new MapXLib.CMapXEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_LabelChangedDelegate = value;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes one LabelChanged handler; a teardown on the last helper returns the provider to
        /// its unconnected state, ready for later add_ calls.
        /// </summary>
        public void remove_LabelChanged(CMapXEvents_LabelChangedEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int limit = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < limit) {
                        while (true) {
                            MapXLib.CMapXEvents_SinkHelper sinkHelper = ((MapXLib.CMapXEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if (((sinkHelper.m_LabelChangedDelegate != null) 
                                        && sinkHelper.m_LabelChangedDelegate.Equals(value))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // Example: a lone LabelChanged helper gives limit 1, so after its
                                // removal the connection point is released and both fields are set
                                // to null.
                                if ((limit <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                            if ((index < limit)) {
                            }
                            else {
                                break;
                            }
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Stores the event source for later lookup; no connection point is requested until the
        /// first add_ call. The explicit interface cast throws InvalidCastException if the object
        /// does not support IConnectionPointContainer, while a null source is stored as null and
        /// fails only when Init first uses it.
        /// </summary>
        public CMapXEvents_EventProvider(object eventSource) {
            this.m_ConnectionPointContainer = ((IConnectionPointContainer)(eventSource));
        }
        
        /// <summary>
        /// Runs the class's Finalize logic directly on the calling thread, then calls
        /// GC.SuppressFinalize so the garbage collector does not run it a second time for this
        /// instance.
        /// </summary>
        public void Dispose() {
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
}
