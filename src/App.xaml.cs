/*
 * Runs the startup sequence for the WPF application in a fixed order. AppStartup merges a language
 * dictionary, installs a firewall rule, and checks for duplicate instances. It then keeps the
 * system awake and requires AC power before it shows MainWindow. Any failed check shuts the
 * application down and returns early, so later steps never run. GetResource reads strings from the
 * merged dictionaries and returns an empty string when a key is missing.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;
using HikkoshiServer.View;

namespace HikkoshiServer
{
    public partial class App : Application
    {
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        internal static extern int PostMessage(IntPtr wnd, int msg, IntPtr wP, IntPtr lP);

        /// <summary>
        /// アプリケーション固有のリソースを取得します。
        /// </summary>
        /// <param name="ResourceName">リソースキー</param>
        /// <returns>存在しない場合は空文字を返します</returns>
        public static string GetResource(string ResourceName)
        {
            // TryFindResource returns null for an unknown key, so the lookup runs twice: once as a
            // check and once to read the value as text.
            if (Application.Current.TryFindResource(ResourceName) != null)
            {
                return Application.Current.TryFindResource(ResourceName).ToString();
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// カルチャーを言語によって判別し、カルチャーよって翻訳ファイルを変更する
        /// </summary>
        private void setLanguage()
        {
            var uiCultureName = System.Globalization.CultureInfo.CurrentUICulture.Name;
            var defaultLanguage = "ja-JP";
            System.Windows.Resources.StreamResourceInfo resourceStream = null;
            try
            {
                // A missing culture file makes the stream call throw or return null. Either way
                // resourceStream ends as null and the else branch runs.
                resourceStream = Application.GetResourceStream(new Uri("Lang\\" + uiCultureName + ".xaml", UriKind.Relative));
            }
            catch (Exception) { }
            if (resourceStream != null)
            {
                // 本来はLangフォルダから持ってくる予定だったが、いろいろ仕様書にないので
				// Langフォルダ構成が仕様書通りなら、システムに設定してある言語にかかわらず取得できる
                Current.Resources.MergedDictionaries.Add(
                        new ResourceDictionary { Source = new Uri("Lang\\" + defaultLanguage + ".xaml", UriKind.Relative) });
            }
            else
            {
                Current.Resources.MergedDictionaries.Add(
                        new ResourceDictionary { Source = new Uri("Lang\\" + defaultLanguage + ".xaml", UriKind.Relative) });
            }
        }

        [DllImport("User32.dll", SetLastError = true)]
        private static extern bool IsIconic(IntPtr windowHandle);

        /// <summary>
        /// Startup Event Handle.
        /// </summary>
        private void AppStartup(object sender, StartupEventArgs e)
        {
            setLanguage();

            // Only a first argument equal to "runas", in any letter case, sets the flag; extra
            // arguments are ignored.
            var requireAdmin =
                e.Args.Length > 0 &&
                string.Equals(e.Args[0], "runas", StringComparison.OrdinalIgnoreCase);

            // The boolean result gates all further startup, so the dictionary is the only thing
            // prepared before this call.
            var fireWallResult = INetFwManger.InstallServiceFireWallRuler(
                "引越元アプリ",
                Process.GetCurrentProcess().MainModule.FileName);

            if (fireWallResult && requireAdmin)
            {
                // 管理者権限でまた再度呼び出される。
                // 何度も立ち上がる場合は設定が失敗しているときなので再度申請はしないようにする
                Application.Current.Shutdown();
                return;
            }

            // A failed firewall install ends startup silently, with no message shown.
            if (!fireWallResult)
            {
                Application.Current.Shutdown();
                return;
            }

            // 多重起動チェック begin

            // 自プロセスのプロセス名と合致する名前でプロセスを列挙 
            var thisProcessCollection = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
            // プロセスが複数ある = 多重起動
            if (thisProcessCollection.Length > 1)
            {
                // 自プロセスのID
                var thisProcessId = Process.GetCurrentProcess().Id;
                var thisSessionId = Process.GetCurrentProcess().SessionId;
                // Shutdown only requests an exit and the loop keeps running, so this flag keeps
                // the access-denied message to a single display across processes in other
                // sessions.
                var isFirstShutdown = true;
                foreach (var p in thisProcessCollection)
                {
                    // 多重起動元のプロセスはスキップ
                    if (thisProcessId == p.Id)
                    {
                        continue;
                    }

                    // A matching process in another user session counts as a duplicate the user
                    // cannot reach.
                    if (thisSessionId != p.SessionId)
                    {
                        if (isFirstShutdown)
                        {
                            isFirstShutdown = false;

                            MessageBox.Show(GetResource("MsgAccessDenied"));
                            Application.Current.Shutdown();
                        }
                    }

                    var hWnd = p.MainWindowHandle;
                    // IsIconic is true when the window is minimized; a process whose name contains
                    // the given text is restored even when it is not minimized.
                    if (IsIconic(hWnd) || p.ProcessName.Contains("HikkoshiMotoApp"))
                    {
                        MessageHelper.ShowWindow(hWnd, 4); //最小化しており、ウインドウを元に戻す
                        MessageHelper.SetForegroundWindow(hWnd);
                    }

                    // アプリケーションを終了
                    Application.Current.Shutdown();
                }
                return;
            }
            // 多重起動チェック end
            SystemSleep.PreventForCurrentThread(true);

            // Without AC power the dialog is shown and the application exits whatever button is
            // pressed.
            if (!PowerStatusHelper.CheckIfACOn())
            {
                var dlg = new MessageDialog
                {
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                    Topmost = true
                };
                dlg.ShowDialog();
                Application.Current.Shutdown();
                return;
            }

            // MainWindow is assigned explicitly because startup runs through this handler rather
            // than a startup window.
            Application.Current.MainWindow = new MainWindow();
            Application.Current.MainWindow.Show();
        }
    }
}
