/*
 * Shared display state for the main window: machine names for the old and new PCs, a heading, a
 * search label, the visibility of its screen areas and buttons, and the current process step.
 * Every property reads and writes its value through GET and SET inherited from ModelBase, passing
 * a lambda that names that property. The type is used through the static Instance property, so all
 * callers share one object.
 */
using System.Windows;
using TorbeBex.Base;

namespace HikkoshiServer.ViewModel
{
	internal class MainWindowViewModel : ModelBase
	{
		/// <summary>
		/// Backing field for Instance; it stays null until Instance is first read.
		/// </summary>
		static MainWindowViewModel _Instance;
		/// <summary>
		/// Gives every caller the same view model object, so values set in one place are seen
		/// everywhere.
		/// </summary>
		public static MainWindowViewModel Instance
		{
			get
			{
				// The object is built only on the first read.
				if (_Instance == null)
				{
					_Instance = new MainWindowViewModel();
				}
				// Every later read returns the object stored here.
				return _Instance;
			}
		}

		/// <summary>
		/// 表示用旧端末名
		/// </summary>
		public string	SourcePCname		{ get { return GET(() => SourcePCname);									} set { SET(() => SourcePCname, value); } }

		/// <summary>
		/// 見出し設定
		/// </summary>
		public string	title_Move			{ get { return GET(() => title_Move);									} set { SET(() => title_Move, value); } }

		/// <summary>
		/// 表示用新端末名
		/// </summary>
		public string	TargetPCname		{ get { return GET(() => TargetPCname);									} set { SET(() => TargetPCname, value); } }

		/// <summary>
		/// 移行対象選択画面でファイルを検索中か否か
		/// </summary>
		public string	SearchLable			{ get { return GET(() => SearchLable);									} set { SET(() => SearchLable, value); } }

		/// <summary>
		/// 戻るボタンの表示制御
		/// </summary>
		public Visibility	BackBtnVisibility		{ get { return GET(() => BackBtnVisibility);											} set { SET(() => BackBtnVisibility, value); } }

		/// <summary>
		/// ローディングアニメーションの表示制御
		/// </summary>
		public Visibility	LoadingVisibility		{ get { return GET(() => LoadingVisibility);											} set { SET(() => LoadingVisibility, value); } }

		/// <summary>
		/// 検索表示エリアの表示制御
		/// </summary>
		public Visibility	SearchAreaVisibility	{ get { return GET(() => SearchAreaVisibility);											} set { SET(() => SearchAreaVisibility, value); } }

		/// <summary>
		/// 選択表示エリアの表示制御
		/// </summary>
		public Visibility	SelectAreaVisibility	{ get { return GET(() => SelectAreaVisibility);											} set { SET(() => SelectAreaVisibility, value); } }

		/// <summary>
		/// 探す！ボタンの表示制御
		/// </summary>
		public Visibility	SearchedIconVisibility	{ get { return GET(() => SearchedIconVisibility);										} set { SET(() => SearchedIconVisibility, value); } }

		/// <summary>
		/// 初期表示画面の表示制御
		/// </summary>
		public Visibility	HomeVisibility			{ get { return GET(() => HomeVisibility);											} set { SET(() => HomeVisibility, value); } }

		/// <summary>
		/// 現処理ステップ
		/// </summary>
		public ProcessSteps	CurrentProcessStep			{ get { return GET(() => CurrentProcessStep);											} set { SET(() => CurrentProcessStep, value); } }


	}
}
