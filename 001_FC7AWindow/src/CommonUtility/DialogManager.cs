/*
 * Keeps one instance of each web-based dialog form, creates them on request, opens them, places
 * them next to the form that opened them, and disposes them. OpenDialog sends the batch-operation
 * and status-monitor dialogs to ShowWindow after hiding the current dialog. It sends every other
 * kind to ShowDialog, which disables the current dialog and makes it the owner. Both paths read
 * and update the state held by DialogServicesManager, post a BeforeLoad message to the page,
 * recreate the WebView, then show and activate the form on the UI thread. SetOpenFormLocation
 * centres the new form on its opener and moves it onto a screen when its top-left corner falls off
 * every screen.
 */
using Common.WebMessage;
using TorteRex.Common.Globals;
using Microsoft.AspNetCore.StaticFiles;

namespace FC7AWindow.CommonUtility
{
    /// <summary>
    /// 生成、破棄、画面間の移動を管理するクラス
    /// </summary>
    public class DialogManager
    {

        /// <summary>
        /// Single shared instance, created on the first read of this property and returned on every
        /// later read; every caller therefore opens and disposes the same form objects held in the
        /// fields below.
        /// </summary>
        public static DialogManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DialogManager();
                }

                return instance;
            }
        }

        /// <summary>
        /// DialogManagerインスタンス
        /// </summary>
        private static DialogManager instance;

        /// <summary>
        /// ダイアログのクリエイト処理
        /// </summary>
        /// <param name="dialogs">必要なダイアログの列挙</param>
        public async void CreateRequiredDialog(List<Common.DialogEnums> dialogs)
        {
            // Walks the list in order, awaiting each CreateAsync before starting the next, and
            // stores the result in the matching field, replacing the instance built by the field
            // initializer. Because the method is async void, the caller resumes as soon as the
            // first creation yields and cannot await completion. A kind listed twice is created
            // twice, and the later form is the one kept.
            foreach (var dialog in dialogs)
            {
                switch (dialog)
                {
                    //一括操作ダイアログ
                    case Common.DialogEnums.BatchOperationDialog:
                        batchOperationDialog = await BatchOperationDialog.CreateAsync();
                        break;

                    //状態モニタダイアログ
                    case Common.DialogEnums.StatusMonitorDialog:
                        statusMonitorDialog = await StatusMonitorDialog.CreateAsync();

                        break;

                    //コントローラIPアドレス設定ダイアログ
                    case Common.DialogEnums.TargetIPAdressSettingsDialog:
                        targetIPAddressSettingsDialog = await TargetIPAddressSettingsDialog.CreateAsync();
                        break;

                    //ネットワーク設定ダイアログ
                    case Common.DialogEnums.NetworkSettingsDialog:
                        networkSettingsDialog = await NetworkSettingsDialog.CreateAsync();
                        break;

                    //内部時計ダイアログ
                    case Common.DialogEnums.InternalClockDialog:
                        internalClockDialog = await InternalClockDialog.CreateAsync();
                        break;

                    //ログインダイアログ
                    case Common.DialogEnums.LoginDialog:
                        loginDialog = await LoginDialog.CreateAsync();
                        break;

                    //パスワードの設定ダイアログ
                    case Common.DialogEnums.PasswordSettingsDialog:
                        passwordSettingsDialog = await PasswordSettingsDialog.CreateAsync();
                        break;

                    //ユーザーアカウント管理ダイアログ
                    case Common.DialogEnums.UserAccountManagerDialog:
                        userAccountManagerDialog = await UserAccountManagerDialog.CreateAsync();
                        break;

                    //工場出荷設定の復元ダイアログ
                    case Common.DialogEnums.FactoryResetDialog:
                        factoryResetDialog = await FactoryResetDialog.CreateAsync();
                        break;

                    //ZUTログインダイアログ
                    case Common.DialogEnums.ZUTLoginDialog:
                        zutLoginDialog = await ZUTLoginDialog.CreateAsync();
                        break;

                    //SDメモリーカード操作ダイアログ
                    case Common.DialogEnums.SDMemoryCardSettingsDialog:
                        sdMemoryCardDialog = await SDMemoryCardDialog.CreateAsync();
                        break;

                    //新規ユーザーの追加ダイアログ
                    case Common.DialogEnums.AddNewUserDialog:
                        addNewUserDialog = await AddNewUserDialog.CreateAsync();
                        break;

                    //ファイヤーウォール設定ダイアログ
                    case Common.DialogEnums.FireWallDialog:
                        firewallDialog = await FireWallDialog.CreateAsync();
                        break;
                    //監査ログダイアログ
                    case Common.DialogEnums.AuditLogDialog:
                        auditLogDialog = await AuditLogDialog.CreateAsync();
                        break;
                    //拡張モジュール アップデートダイアログ
                    case Common.DialogEnums.UpdateExpansionModulesDialog:
                        updateExpansionModulesDialog = await UpdateExpansionModulesDialog.CreateAsync();
                        break;
                    //エラー状態モニタダイアログ
                    case Common.DialogEnums.ErrorStatusDialog:
                        errorStatusDialog = await ErrorStatusDialog.CreateAsync();
                        break;
                    //FC7A・Utility・Toolについてダイアログ
                    case Common.DialogEnums.AboutDialog:
                        aboutDialog = await AboutDialog.CreateAsync();
                        break;
                    // Kinds with no case here are ignored and their fields keep their current
                    // forms.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        ///  ダイアログのオープン
        /// </summary>
        /// <param name="dialogEnums">画面表示の種類</param>
        /// <param name="title">画面タイトル</param>
        public void OpenDialog(Common.DialogEnums dialogEnums, string title = "")
        {
            // Only batch operation and status monitor open as top-level windows that take over as
            // the current dialog; every other kind opens as an owned child of the current dialog
            // form. The title is applied only when non-empty, so the default empty title keeps the
            // form's existing text.
            switch (dialogEnums)
            {
                  case Common.DialogEnums.BatchOperationDialog:
                    {
                        // The current dialog is hidden first, and ShowWindow then registers this
                        // form as the new current dialog.
                        DialogServicesManager.Instance.HideCurrentDialog();

                        // 閉じる時に破棄されたダイアログは再生成
                        if (batchOperationDialog.IsDisposed)
                        {
                            batchOperationDialog = new BatchOperationDialog();
                        }

                        // Positioning inside ShowWindow uses the form recorded as PreDialogForm
                        // after registration, not the form that was hidden.
                        ShowWindow(batchOperationDialog, title);
                    }
                    break;

                case Common.DialogEnums.StatusMonitorDialog:
                    {
                        DialogServicesManager.Instance.HideCurrentDialog();

                        ShowWindow(statusMonitorDialog, title);
                    }
                    break;

                // From here on the current dialog stays visible; ShowDialog disables it instead of
                // hiding it.
                case Common.DialogEnums.TargetIPAdressSettingsDialog:
                    {
                        ShowDialog(targetIPAddressSettingsDialog, title);
                    }
                    break;

                case Common.DialogEnums.NetworkSettingsDialog:
                    {
                        ShowDialog(networkSettingsDialog, title);
                    }
                    break;

                case Common.DialogEnums.InternalClockDialog:
                    {
                        ShowDialog(internalClockDialog, title);

                    }
                    break;

                case Common.DialogEnums.LoginDialog:
                    {
                        // ログインキャンセル時に破棄されたダイアログは再生成
                        if (loginDialog.IsDisposed)
                        {
                            loginDialog = new LoginDialog();
                        }

                        ShowDialog(loginDialog, title);
                    }
                    break;

                case Common.DialogEnums.PasswordSettingsDialog:
                    {
                        ShowDialog(passwordSettingsDialog, title);
                    }
                    break;

                case Common.DialogEnums.UserAccountManagerDialog:
                    {
                        ShowDialog(userAccountManagerDialog, title);
                    }
                    break;

                case Common.DialogEnums.FactoryResetDialog:
                    {
                        ShowDialog(factoryResetDialog, title);
                    }
                    break;

                case Common.DialogEnums.ZUTLoginDialog:
                    {
                        ShowDialog(zutLoginDialog, title);
                    }
                    break;

                case Common.DialogEnums.SDMemoryCardSettingsDialog:
                    {
                        ShowDialog(sdMemoryCardDialog, title);
                    }
                    break;

                case Common.DialogEnums.AddNewUserDialog:
                    {
                        ShowDialog(addNewUserDialog, title);
                    }
                    break;

                case Common.DialogEnums.FireWallDialog:
                    {
                        ShowDialog(firewallDialog, title);
                    }
                    break;

                case Common.DialogEnums.AuditLogDialog:
                    {
                        ShowDialog(auditLogDialog, title);
                    }
                    break;

                case Common.DialogEnums.UpdateExpansionModulesDialog:
                    {
                        ShowDialog(updateExpansionModulesDialog, title);
                    }
                    break;

                case Common.DialogEnums.ErrorStatusDialog:
                    {
                        ShowDialog(errorStatusDialog, title);
                    }
                    break;

                case Common.DialogEnums.AboutDialog:
                    {
                        ShowDialog(aboutDialog, title);
                    }
                    break;

                // Unknown kinds open nothing.
                default:
                    break;
            }
        }

        /// <summary>
        /// 画面の生成
        /// </summary>
        /// <typeparam name="T">Window</typeparam>
        /// <param name="form">画面</param>
        /// <param name="title">画面タイトル</param>
        private void ShowWindow<T>(T form, string title) where T : Form, IBaseForm
        {
            // All steps are wrapped in one delegate so they can run on the UI thread of the
            // current dialog form. The delegate is an async lambda typed as Action, so Invoke or
            // the direct call returns once the first incomplete await is reached. Registration,
            // positioning and the title are done by then, while ReloadWebView, Show and Activate
            // run only after the BeforeLoad post completes.
            Action action = async () =>
                {
                    // Runs before the position check, so the check below reads
                    // DialogServicesManager state after this form has been registered.
                    DialogServicesManager.Instance.SetCurrentDialog(form);

                    // Each link of the chain is tested for null; if any is missing the form keeps
                    // its own Location.
                    if (DialogServicesManager.Instance.DialogForm != null && DialogServicesManager.Instance.DialogForm.PreDialogForm != null && DialogServicesManager.Instance.DialogForm.PreDialogForm.CurrentForm != null)
                    {
                        // The new form is centred over the PreDialogForm's form and then pulled
                        // onto a screen by SetOpenFormLocation.
                        var preLocation = DialogServicesManager.Instance.DialogForm.PreDialogForm.CurrentForm.Location;
                        var preSize = DialogServicesManager.Instance.DialogForm.PreDialogForm.CurrentForm.Size;
                        var postSize = form.Size;
                        // 位置の設定
                        form.Location = SetOpenFormLocation(preLocation, preSize, postSize);
                    }

                    // タイトルの設定
                    if (!string.IsNullOrEmpty(title))
                    {
                        // Text changes only for a non-empty title. The BeforeLoad message that
                        // follows is posted to form.WebView and awaited before ReloadWebView runs,
                        // so it reaches the page before the WebView is recreated.
                        form.Text = title;
                    }

                    // 画面がまだ生成されていなければWebViewを初期化
                    if (form.WebView.CoreWebView2 == null)
                    {
                        await form.ExtensionsForm();
                    }

                    // 画面を開く前用処理呼び出し
                    await ServiceManager.WebMessageManager.Instance.PostMessageToJs(form.WebView, Common.WebMessage.MessagePostEnums.BeforeLoad);

                    // WebViewを破棄して再生成
                    form.ReloadWebView();

                    //画面を開く
                    form.Show();

                    // フォームを最前面に表示
                    form.Activate();
                };

            // Marshals onto the thread that created the current dialog form when called from
            // another thread. This reads DialogForm.CurrentForm, so DialogServicesManager must
            // already hold a dialog form with a current form when a window is opened.
            if (DialogServicesManager.Instance.DialogForm.CurrentForm.InvokeRequired)
            {
                DialogServicesManager.Instance.DialogForm.CurrentForm.Invoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// 画面の生成
        /// </summary>
        /// <typeparam name="T">Form</typeparam>
        /// <param name="form">画面</param>
        /// <param name="title">画面タイトル</param>
        private void ShowDialog<T>(T form, string title) where T : Form, IBaseForm
        {
            // Same sequence as ShowWindow, except the opener stays registered: it is disabled,
            // becomes the new form's owner, and the new form is added as a child of the current
            // dialog form.
            Action action = async () =>
                {
                    // 画面の無効化
                    DialogServicesManager.Instance.EnableCurrentDialog(false);

                    // オーナーの設定
                    if (DialogServicesManager.Instance.DialogForm.CurrentForm != null)
                    {
                        // In Windows Forms an owned form stays in front of its owner and is hidden
                        // or closed together with it.
                        form.Owner = DialogServicesManager.Instance.DialogForm.CurrentForm;
                    }

                    // 位置の設定
                    if (DialogServicesManager.Instance.DialogForm.CurrentForm != null)
                    {
                        // Centres the child over the current form, which is the opener itself,
                        // whereas ShowWindow centres on the previous dialog's form.
                        var preLocation = DialogServicesManager.Instance.DialogForm.CurrentForm.Location;
                        var preSize = DialogServicesManager.Instance.DialogForm.CurrentForm.Size;
                        var postSize = form.Size;
                        // Registration as a child happens after positioning and before the title
                        // and page are set.
                        form.Location = SetOpenFormLocation(preLocation, preSize, postSize);
                    }

                    // 画面リストに登録
                    DialogServicesManager.Instance.SetChildDialog(DialogServicesManager.Instance.DialogForm, form);

                    // タイトルの設定
                    if (!string.IsNullOrEmpty(title))
                    {
                        form.Text = title;
                    }

                    // 画面がまだ生成されていなければWebViewを初期化
                    if (form.WebView.CoreWebView2 == null)
                    {
                        await form.ExtensionsForm();
                    }

                    // 画面を開く前用処理呼び出し
                    await ServiceManager.WebMessageManager.Instance.PostMessageToJs(form.WebView, Common.WebMessage.MessagePostEnums.BeforeLoad);

                    // WebViewを破棄して再生成
                    form.ReloadWebView();

                    //画面を開く
                    form.Show();

                    // 最前面に表示
                    form.Activate();
                };

            // Same UI-thread marshalling and precondition as in ShowWindow.
            if (DialogServicesManager.Instance.DialogForm.CurrentForm.InvokeRequired)
            {
                DialogServicesManager.Instance.DialogForm.CurrentForm.Invoke(action);
            }
            else
            {
                action();
            }
        }


        /// <summary>
        /// 表示する位置を設定
        /// </summary>
        /// <param name="orgLocation">起動したフォームの位置</param>
        /// <param name="orgFormSize">起動したフォームの大きさ</param>
        /// <param name="showFormSize">表示するフォームの大きさ</param>
        private Point SetOpenFormLocation(Point orgLocation, Size orgFormSize, Size showFormSize)
        {
            // Stays (0,0) and is returned when anything below throws, after the exception has been
            // logged.
            Point resultLocation = new Point(0,0);

            try
            {
                // Integer division centres both forms. For example, an opener at (100,100) sized
                // 800x600 has its centre at (500,400), so a 400x300 dialog gets top-left (300,250)
                // and bottom-right (700,550).
                int centerX = orgLocation.X + orgFormSize.Width / 2;
                int centerY = orgLocation.Y + orgFormSize.Height / 2;
                int fromBorderLeft = centerX - showFormSize.Width / 2;
                int fromBorderTop = centerY - showFormSize.Height / 2;

                // すべてのディスプレイの利用可能領域
                var areas = Screen.AllScreens.Select(s => s.WorkingArea).ToArray();

                var pointLT = new Point(fromBorderLeft, fromBorderTop);
                // Bottom-right corner of the proposed form; it is used only when scoring the
                // second, edge-aligned candidate.
                var pointRB = new Point(fromBorderLeft + showFormSize.Width, fromBorderTop + showFormSize.Height);
                // Only the top-left corner is tested. If it lies inside any screen's working area,
                // the centred position is used as is, even when the rest of the form extends past
                // that screen.
                if (areas.Any(area => area.Contains(pointLT)))
                {
                    return pointLT;
                }

                // At this point no working area contains the top-left corner, so every area is
                // scored and the candidate with the smallest squared move wins. For example, with
                // area (0,0)-(1920,1040) and top-left (2000,500), X is past Right, so X becomes
                // Left 0 and Y stays 500. That gives (0,500) with squared distance 4,000,000.
                resultLocation = areas
                            .Where(area => !area.Contains(pointLT))
                            .Select(area =>
                            {
                                // Rectangle.Right and Bottom are exclusive, hence >= for the upper
                                // bounds; an axis already inside the area keeps its value.
                                int toAreaLeft = (pointLT.X < area.Left || pointLT.X >= area.Right) ? area.Left : pointLT.X;
                                int toAreaTop = (pointLT.Y < area.Top || pointLT.Y >= area.Bottom) ? area.Top : pointLT.Y;
                                var pt = new Point(toAreaLeft, toAreaTop);
                                int vx = toAreaLeft - pointLT.X;
                                int vy = toAreaTop - pointLT.Y;
                                double distanceSq = vx * vx + vy * vy;
                                // When the bottom-right corner is also outside, a second candidate
                                // snaps that corner to Right and Bottom on the outside axes and
                                // shifts back by the form size. Continuing the example with a
                                // 400x300 form, bottom-right (2400,800) becomes (1920,800), with
                                // squared distance 230,400. Its top-left (1520,500) is inside the
                                // area, so it beats (0,500).
                                if (!area.Contains(pointRB))
                                {
                                    int toAreaRight = (pointRB.X < area.Left || pointRB.X >= area.Right) ? area.Right : pointRB.X;
                                    int toAreaBottom = (pointRB.Y < area.Top || pointRB.Y >= area.Bottom) ? area.Bottom : pointRB.Y;
                                    var pt2 = new Point(toAreaRight, toAreaBottom);
                                    int vx2 = toAreaRight - pointRB.X;
                                    int vy2 = toAreaBottom - pointRB.Y;
                                    double distanceSq2 = vx2 * vx2 + vy2 * vy2;
                                    var pt3 = new Point(pt2.X - showFormSize.Width, pt2.Y - showFormSize.Height);
                                    // The edge-aligned candidate counts only when its top-left
                                    // corner lies inside the area; on equal distances the first
                                    // candidate is kept.
                                    if (area.Contains(pt3))
                                    {
                                        return new
                                        {
                                            Target = distanceSq <= distanceSq2 ? pt : pt3,
                                            DistanceSq = distanceSq <= distanceSq2 ? distanceSq : distanceSq2
                                        };
                                    }
                                }

                                // Used when the bottom-right corner is already inside the area or
                                // the edge-aligned candidate's top-left falls outside it.
                                return new
                                {
                                    Target = pt,
                                    DistanceSq = distanceSq
                                };
                            }).OrderBy(c => c.DistanceSq).First().Target;
            }
            catch(Exception ex)
            {
                // Any exception is logged and execution falls through to return the (0,0) default.
                Common.Log.LogInfoHandler.Instance.AddLogInfo(ex.Message, ex.StackTrace);
            }

            return resultLocation;
        }

        /// <summary>
        /// 必要なダイアログのアンロード
        /// </summary>
        public void UninitializeRequiredDialog(List<Common.DialogEnums> dialogs)
        {
            // Disposes only the dialogs named in the list, in list order; kinds without a case are
            // ignored.
            foreach (var dialog in dialogs)
            {
                switch (dialog)
                {
                    //一括操作ダイアログ
                    case Common.DialogEnums.BatchOperationDialog:
                        UninitializeDialog(batchOperationDialog);
                        break;

                    //状態モニタダイアログ
                    case Common.DialogEnums.StatusMonitorDialog:
                        UninitializeDialog(statusMonitorDialog);
                        break;

                    //コントローラIPアドレス設定ダイアログ
                    case Common.DialogEnums.TargetIPAdressSettingsDialog:
                        UninitializeDialog(targetIPAddressSettingsDialog);
                        break;

                    //ネットワーク設定ダイアログ
                    case Common.DialogEnums.NetworkSettingsDialog:
                        UninitializeDialog(networkSettingsDialog);
                        break;

                    //内部時計ダイアログ
                    case Common.DialogEnums.InternalClockDialog:
                        UninitializeDialog(internalClockDialog);
                        break;

                    //ログインダイアログ
                    case Common.DialogEnums.LoginDialog:
                        UninitializeDialog(loginDialog);
                        break;

                    //パスワードの設定ダイアログ
                    case Common.DialogEnums.PasswordSettingsDialog:
                        UninitializeDialog(passwordSettingsDialog);
                        break;

                    //ユーザーアカウント管理ダイアログ
                    case Common.DialogEnums.UserAccountManagerDialog:
                        UninitializeDialog(userAccountManagerDialog);
                        break;

                    //工場出荷設定の復元ダイアログ
                    case Common.DialogEnums.FactoryResetDialog:
                        UninitializeDialog(factoryResetDialog);
                        break;

                    //ZUTログインダイアログ
                    case Common.DialogEnums.ZUTLoginDialog:
                        UninitializeDialog(zutLoginDialog);
                        break;

                    //SDメモリーカード操作ダイアログ
                    case Common.DialogEnums.SDMemoryCardSettingsDialog:
                        UninitializeDialog(sdMemoryCardDialog);
                        break;

                    //新規ユーザーの追加ダイアログ
                    case Common.DialogEnums.AddNewUserDialog:
                        UninitializeDialog(addNewUserDialog);
                        break;

                    //ファイヤーウォール設定ダイアログ
                    case Common.DialogEnums.FireWallDialog:
                        UninitializeDialog(firewallDialog);
                        break;

                    //監査ログ閲覧ダイアログ
                    case Common.DialogEnums.AuditLogDialog:
                        UninitializeDialog(auditLogDialog);
                        break;
                    //拡張モジュール アップデートダイアログ
                    case Common.DialogEnums.UpdateExpansionModulesDialog:
                        UninitializeDialog(updateExpansionModulesDialog);
                        break;

                    //エラー状態モニタダイアログ
                    case Common.DialogEnums.ErrorStatusDialog:
                        UninitializeDialog(errorStatusDialog);
                        break;
                    //FC7A・Utility・Toolについてダイアログ
                    case Common.DialogEnums.AboutDialog:
                        UninitializeDialog(aboutDialog);
                        break;
                }
            }
        }

        /// <summary>
        /// 全ダイアログの破棄。アプリケーション終了時に呼び出されます。
        /// </summary>
        public void Uninitialize()
        {
            //一括操作ダイアログ
            UninitializeDialog(batchOperationDialog);

            //状態モニタダイアログ
            UninitializeDialog(statusMonitorDialog);

            //コントローラIPアドレス設定ダイアログ
            UninitializeDialog(targetIPAddressSettingsDialog);

            //ネットワーク設定ダイアログ
            UninitializeDialog(networkSettingsDialog);

            //内部時計ダイアログ
            UninitializeDialog(internalClockDialog);

            //ログインダイアログ
            UninitializeDialog(loginDialog);

            //パスワードの設定ダイアログ
            UninitializeDialog(passwordSettingsDialog);

            //ユーザーアカウント管理ダイアログ
            UninitializeDialog(userAccountManagerDialog);

            //工場出荷設定の復元ダイアログ
            UninitializeDialog(factoryResetDialog);

            //ZUTログインダイアログ
            UninitializeDialog(zutLoginDialog);

            //SDメモリーカード操作ダイアログ
            UninitializeDialog(sdMemoryCardDialog);

            //新規ユーザーの追加ダイアログ
            UninitializeDialog(addNewUserDialog);

            //ファイヤーウォール設定ダイアログ
            UninitializeDialog(firewallDialog);

            //監査ログダイアログ
            UninitializeDialog(auditLogDialog);

            //拡張モジュール アップデートダイアログ
            UninitializeDialog(updateExpansionModulesDialog);
            
            //エラー状態モニタダイアログ
            UninitializeDialog(errorStatusDialog);

            //FC7A・Utility・Toolについてダイアログ
            UninitializeDialog(aboutDialog);
        }

        /// <summary>
        /// ダイアログの破棄
        /// </summary>
        /// <param name="form"></param>
        private void UninitializeDialog(Form form)
        {
            // A null form is skipped; otherwise Dispose releases the form's window handle and its
            // child controls.
            if (form != null)
            {
                form.Dispose();
                form = null;
            }
        }


        //*****************
        // Dialog Instance
        //*****************
        /// <summary>
        /// 一括操作ダイアログ
        /// </summary>
        BatchOperationDialog batchOperationDialog = new BatchOperationDialog();

        /// <summary>
        /// 状態モニタダイアログ
        /// </summary>
        StatusMonitorDialog statusMonitorDialog = new StatusMonitorDialog();

        /// <summary>
        /// コントローラIPアドレス設定ダイアログ
        /// </summary>
        TargetIPAddressSettingsDialog targetIPAddressSettingsDialog = new TargetIPAddressSettingsDialog();

        /// <summary>
        /// ネットワーク設定ダイアログ
        /// </summary>
        NetworkSettingsDialog networkSettingsDialog = new NetworkSettingsDialog();

        /// <summary>
        /// 内部時計ダイアログ
        /// </summary>
        InternalClockDialog internalClockDialog = new InternalClockDialog();

        /// <summary>
        /// ログインダイアログ
        /// </summary>
        LoginDialog loginDialog = new LoginDialog();

        /// <summary>
        /// パスワードの設定ダイアログ
        /// </summary>
        PasswordSettingsDialog passwordSettingsDialog = new PasswordSettingsDialog();

        /// <summary>
        /// ユーザーアカウント管理ダイアログ
        /// </summary>
        UserAccountManagerDialog userAccountManagerDialog = new UserAccountManagerDialog();

        /// <summary>
        /// 工場出荷設定の復元ダイアログ
        /// </summary>
        FactoryResetDialog factoryResetDialog = new FactoryResetDialog();

        /// <summary>
        /// ZUTログインダイアログ
        /// </summary>
        ZUTLoginDialog zutLoginDialog = new ZUTLoginDialog();

        /// <summary>
        /// SDメモリーカード操作ダイアログ
        /// </summary>
        SDMemoryCardDialog sdMemoryCardDialog = new SDMemoryCardDialog();

        /// <summary>
        /// 新規ユーザーの追加ダイアログ
        /// </summary>
        AddNewUserDialog addNewUserDialog = new AddNewUserDialog();

        /// <summary>
        /// ファイヤーウォール設定ダイアログ
        /// </summary>
        FireWallDialog firewallDialog = new FireWallDialog();

        /// <summary>
        /// 監査ログダイアログ
        /// </summary>
        AuditLogDialog auditLogDialog = new AuditLogDialog();

        /// <summary>
        /// 拡張モジュール アップデートダイアログ
        /// </summary>
        UpdateExpansionModulesDialog updateExpansionModulesDialog = new UpdateExpansionModulesDialog();

        /// <summary>
        /// エラー状態モニタダイアログ
        /// </summary>
        ErrorStatusDialog errorStatusDialog = new ErrorStatusDialog();

        /// <summary>
        /// FC7A・Utility・Toolについてダイアログ
        /// </summary>
        AboutDialog aboutDialog = new AboutDialog();
    }
}
