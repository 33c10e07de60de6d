namespace Tether_Control_Fixed_Speed
{
	/// <summary>
	/// The callback types shared by the form, the automatic panel and the worker threads.
	/// </summary>
	public class ExtraCalculations
	{
		public delegate void ReportErrorDelegate(string message, string details);

		public delegate void ReportDelegate(string message);

		public delegate void NoParamDelegate();

		public delegate void EnableDelegate(bool enable);
	}
}
