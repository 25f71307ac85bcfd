/*
 * Raises property-change notifications for derived view models, so a bound view can refresh when a
 * subclass reports a changed property name.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Jalrovik.Driver.DeviceSettingsApp.Features.ViewModel
{
	/// <summary>ViewModelのベースとなる抽象クラス</summary>
	/// <remarks>プロパティ変更通知をやるためだけの簡易的なもの</remarks>
	public abstract class ViewModelBase : INotifyPropertyChanged
	{
		/// <summary>
		/// Callers pass the name explicitly; with no subscribers, the null-conditional skips
		/// raising the event.
		/// </summary>
		internal void RaisePropertyChanged(string propertyName)
			=> PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

		public event PropertyChangedEventHandler PropertyChanged;
	}
}
