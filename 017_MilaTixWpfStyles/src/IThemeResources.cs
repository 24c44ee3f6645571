namespace MilaTix.Wpf.Styles
{
	using System.Collections.Generic;
	using System.Windows;

	/// <summary>
	/// ThemeResourceValues - словарь переопределенных и вычисленных значений ресурса темы, индексируем по ThemeResourceKey.
	/// </summary>
	interface IThemeResources
	{
		/// <summary>
		/// Values are stored as object, so readers must cast them to the expected type.
		/// </summary>
		Dictionary<ThemeResourceKey, object> ThemeResourceValues { get; set; }
	}
}
