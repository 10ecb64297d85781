using TelteBex;
using efreqWrapper;

namespace EFreqDllLoading
{
	/// <summary>
	/// The library is loaded once, when GetInstance first creates the instance, from the bin folder
	/// under FenviviaDir.
	/// </summary>
	internal class EFreqDllLoader
	{
		private static EFreqDllLoader _instance;

		private EFreqDllLoader()
		{
			this.LoadDll();
		}

		public static EFreqDllLoader GetInstance()
		{
			if (EFreqDllLoader._instance != null)
			{
				return EFreqDllLoader._instance;
			}
			EFreqDllLoader._instance = new EFreqDllLoader();
			return EFreqDllLoader._instance;
		}

		public void LoadDll()
		{
			EFreqDLLWrapper.LoadDll(AtgSettings.Instance.FenviviaDir + "\\bin");
		}
	}
}
