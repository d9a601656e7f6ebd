/*
 * Runs a background worker under the service host that repeatedly calls a fixed sequence of
 * ZNSXDataBaseOnline methods, logs any exception, then sleeps a minute. OnStart creates and starts
 * the thread, and OnStop aborts it through the stored reference.
 */
namespace ServiceEVTEDOROnlinetest
{
    using DataRun;
    using System;
    using System.ComponentModel;
    using System.ServiceProcess;
    using System.Threading;

    public class ServiceEVTEDOROnlinetest : ServiceBase
    {
        private IContainer components = null;
        public Thread thread;

        public ServiceEVTEDOROnlinetest()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.ServiceName = "Service1";
        }

        protected override void OnStart(string[] args)
        {
            // The loop runs on its own thread so OnStart can return, and the field keeps the
            // reference OnStop needs.
            this.thread = new Thread(this.TongBu);
            this.thread.Start();
        }

        protected override void OnStop()
        {
            if (this.thread != null)
            {
                this.thread.Abort();
            }
        }

        private void TongBu()
        {
            while (true)
            {
                try
                {
                    // A fresh instance is created on each pass, so no object state carries over
                    // between passes.
                    ZNSXDataBaseOnline online = new ZNSXDataBaseOnline();
                    online.WriteFile();
                    online.ReadFileToDataBase();
                    online.PublickPrivate_Key();
                    online.OrderQRCode();
                    online.orderRefundConfirm();
                    online.EcouponOver();
                }
                catch (Exception ex)
                {
                    // Catching here stops one failed pass from ending the loop, and the calls left
                    // in that pass are skipped.
                    DataRun.Log.AddErrorLog("TongBu", ex);
                }
                // The wait is 60000 ms, one minute, counted from the end of one pass.
                Thread.Sleep(60000);
            }
        }
    }
}
