// Stand-in for mono-webkit, the engine behind Mono's WinForms WebBrowser (MONO_BROWSER_ENGINE=webkit):
// it takes the page, reports it loaded, runs no script and writes each script call to standard output.
using System;
using System.Text;
using Mono.WebBrowser;
using Mono.WebBrowser.DOM;

namespace Mono.WebKit
{
    public class WebBrowser : IWebBrowser
    {
        private readonly Document document;
        private readonly Navigation navigation;

        public WebBrowser()
        {
            document = new Document(this);
            navigation = new Navigation(this);
        }

        /// <summary>
        /// Makes html the current page at url and raises the events WinForms' WebBrowser turns into
        /// Navigating, Navigated and DocumentCompleted (IsBusy false, ReadyState Complete).
        /// </summary>
        internal void LoadPage(string url, string html)
        {
            var started = new LoadStartedEventArgs(url, String.Empty);
            LoadStarted?.Invoke(this, started);
            if (started.Cancel)
            {
                return;
            }
            document.Url = url;
            document.Html = html;
            LoadCommited?.Invoke(this, new LoadCommitedEventArgs(url));
            LoadFinished?.Invoke(this, new LoadFinishedEventArgs(url));
        }

        internal void Reload()
        {
            LoadPage(document.Url ?? "about:blank", document.Html);
        }

        public bool Load(IntPtr handle, int width, int height) => true;
        public void Shutdown() { }
        public void FocusIn(FocusOption focus) { }
        public void FocusOut() { }
        public void Activate() { }
        public void Deactivate() { }
        public void Resize(int width, int height) { }

        /// <summary>
        /// WinForms calls this from its own DocumentCompleted handling (DocumentStream), so the page is
        /// already reported loaded: only the content changes.
        /// </summary>
        public void Render(byte[] data)
        {
            document.Html = Encoding.UTF8.GetString(data);
        }

        public void Render(string html) => LoadPage("about:blank", html);
        public void Render(string html, string uri, string contentType) => LoadPage(uri, html);
        public void ExecuteScript(string script) => document.InvokeScript(script);

        public bool Initialized => true;
        public IWindow Window => null;
        public IDocument Document => document;
        public bool Offline { get; set; }
        public INavigation Navigation => navigation;

        public event NodeEventHandler KeyDown;
        public event NodeEventHandler KeyPress;
        public event NodeEventHandler KeyUp;
        public event NodeEventHandler MouseClick;
        public event NodeEventHandler MouseDoubleClick;
        public event NodeEventHandler MouseDown;
        public event NodeEventHandler MouseEnter;
        public event NodeEventHandler MouseLeave;
        public event NodeEventHandler MouseMove;
        public event NodeEventHandler MouseUp;
        public event EventHandler Focus;
        public event CreateNewWindowEventHandler CreateNewWindow;
        public event AlertEventHandler Alert;
        public event LoadStartedEventHandler LoadStarted;
        public event LoadCommitedEventHandler LoadCommited;
        public event ProgressChangedEventHandler ProgressChanged;
        public event LoadFinishedEventHandler LoadFinished;
        public event StatusChangedEventHandler StatusChanged;
        public event SecurityChangedEventHandler SecurityChanged;
        public event ContextMenuEventHandler ContextMenuShown;
        public event NavigationRequestedEventHandler NavigationRequested;
    }

    internal class Navigation : INavigation
    {
        private readonly WebBrowser browser;

        public Navigation(WebBrowser browser)
        {
            this.browser = browser;
        }

        /// <summary>
        /// Nothing is fetched: the page at url is reported loaded, with no content.
        /// </summary>
        public void Go(string url) => browser.LoadPage(url, String.Empty);
        public void Go(string url, LoadFlags flags) => Go(url);
        public void Reload() => browser.Reload();
        public void Reload(ReloadOption option) => browser.Reload();
        public void Home() => Go("about:blank");
        public bool Back() => false;
        public bool Forward() => false;
        public void Stop() { }
        public void Go(int index) { }
        public void Go(int index, bool relative) { }

        public bool CanGoBack => false;
        public bool CanGoForward => false;
        public int HistoryCount => 0;
    }
}
