namespace HikkoshiServer.ViewModel
{
	/// <summary>
	/// 処理ステップ
	/// </summary>
	public enum ProcessSteps
	{
		/// <summary>
		/// 初期表示画面
		/// </summary>
		Home,

		/// <summary>
		/// 検索
		/// </summary>
		Search,

		/// <summary>
		/// 移行対象選択
		/// </summary>
		Select
	}
}
