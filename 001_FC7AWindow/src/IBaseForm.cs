using Common.WebMessage;
using Microsoft.Web.WebView2.WinForms;

namespace FC7AWindow
{
    /// <summary>
    /// ベースフォームインターフェース
    /// </summary>
    public partial interface IBaseForm : IWebMessageWebview
    {
        /// <summary>
        /// WebViewを閉じて再生成する
        /// </summary>
        void ReloadWebView();

        /// <summary>
        /// 必要な情報が定義済みならアクセス
        /// </summary>
        List<Common.DialogEnums> RequiredDialogs { get; }
    }
}
