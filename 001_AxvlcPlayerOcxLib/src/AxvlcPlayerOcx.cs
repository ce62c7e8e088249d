/*
 * Hosts an ActiveX control with this class ID in Windows Forms through AxHost, exposing its about
 * box, start and stop playback calls and a DBClick event. AxHost calls AttachInterfaces to store
 * the control's interface in ocx, and CreateSink to connect an event multicaster through a
 * connection point, which DetachSink later disconnects. Each public method throws
 * InvalidActiveXStateException while ocx is null. RaiseOnDBClick passes a sender and arguments on
 * to DBClick subscribers.
 */
namespace AxvlcPlayerOcxLib {
    
    
    [System.ComponentModel.DesignTimeVisibleAttribute(true)]
    [System.ComponentModel.DefaultEventAttribute("DBClick")]
    [System.Windows.Forms.AxHost.ClsidAttribute("{bbafcae3-0733-41a2-a67e-6efe561eebe9}")]
    public class AxvlcPlayerOcx : System.Windows.Forms.AxHost {
        
        private vlcPlayerOcxLib._DvlcPlayerOcx ocx;
        
        private AxvlcPlayerOcxEventMulticaster eventMulticaster;
        
        private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;
        
        public AxvlcPlayerOcx() : 
                base("bbafcae3-0733-41a2-a67e-6efe561eebe9") {
            // Makes AboutBox the handler AxHost uses when the about box is requested.
            this.SetAboutBoxDelegate(new System.Windows.Forms.AxHost.AboutBoxDelegate(this.AboutBox));
        }
        
        /// <summary>
        ///About
        ///</summary>
        public virtual void AboutBox() {
            // ocx stays null until AttachInterfaces has succeeded, so a call made before that gets
            // this exception instead of a NullReferenceException.
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AboutBox", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.AboutBox();
        }
        
        /// <summary>
        ///StartPlayBack
        ///</summary>
        public virtual int StartPlayBack(string szPlayUrl) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("StartPlayBack", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The control's int result is returned unchanged; its meaning is set by the control.
            return this.ocx.StartPlayBack(szPlayUrl);
        }
        
        /// <summary>
        ///StopPlayBack
        ///</summary>
        public virtual int StopPlayBack() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("StopPlayBack", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.StopPlayBack();
        }
        
        protected override void CreateSink() {
            // Create the Event Binding
            try {
                this.eventMulticaster = new AxvlcPlayerOcxEventMulticaster(this);
                // The multicaster must exist first because it is the sink passed in. Any failure
                // is swallowed, leaving no events connected.
                this.cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(vlcPlayerOcxLib._DvlcPlayerOcxEvents));
            }
            catch (System.Exception ) {
            }
        }
        
        protected override void DetachSink() {
            try {
                // If CreateSink failed, cookie is null and the resulting exception is caught here
                // as well.
                this.cookie.Disconnect();
            }
            catch (System.Exception ) {
            }
        }
        
        protected override void AttachInterfaces() {
            try {
                // If the cast fails, ocx stays null and every public method throws.
                this.ocx = ((vlcPlayerOcxLib._DvlcPlayerOcx)(this.GetOcx()));
            }
            catch (System.Exception ) {
            }
        }
        
        /// <summary>
        ///DBClick
        ///</summary>
        public event System.EventHandler DBClick;
        
        internal void RaiseOnDBClick(object sender, System.EventArgs e) {
            // Skips the call when there are no subscribers.
            if ((this.DBClick != null)) {
                this.DBClick(sender, e);
            }
        }
    }
}
