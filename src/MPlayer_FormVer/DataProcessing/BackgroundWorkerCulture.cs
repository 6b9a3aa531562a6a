/*
 * Runs BackgroundWorker jobs with the thread's culture and UI culture set to the values passed to
 * the constructor.
 */
using System.ComponentModel;
using System.Globalization;
using System.Threading;

namespace MPlayer_FormVer.DataProcessing {
    internal class BackgroundWorkerCulture : BackgroundWorker {
        private readonly CultureInfo currentCulture;
        private readonly CultureInfo currentUICulture;
        public BackgroundWorkerCulture(CultureInfo culture, CultureInfo cultureUI) {
            this.currentCulture = culture;
            this.currentUICulture = cultureUI;
        }

        protected override void OnDoWork(DoWorkEventArgs e) {
            // A null culture leaves that thread setting unchanged, so either one can be set on its
            // own.
            if (this.currentCulture != null) {
                Thread.CurrentThread.CurrentCulture = this.currentCulture;
            }
            if (this.currentUICulture != null) {
                Thread.CurrentThread.CurrentUICulture = this.currentUICulture;
            }

            // Cultures are set before base.OnDoWork raises DoWork, so handlers already run under
            // them.
            base.OnDoWork(e);
        }
    }
}
