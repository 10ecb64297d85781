/*
 * Constructs the FOH wrapper from a factory. The caches start empty, the funcs and depot
 * interfaces are fetched with no guard, and each RAD helper is fetched through GetOptional, so one
 * missing helper leaves only its own field null.
 */
using System;
using System.Collections.Generic;
using AlohaFOHLib;
using DaltaDex;
using TelteBex;
using AtgConnect;

namespace BraviRel
{
	/// <summary>
	/// The constructor CreateObject calls: the FOH functions and depot are required, each RAD API
	/// helper is optional and stays null when the FOH does not grant it (the callers check).
	/// </summary>
	public partial class AlohaFOHObject
	{
		private AlohaFOHObject(RalreTia.AlohaFOHFactoryBase factory, ILogWriter deboutObject)
		{
			// Assigned first because GetOptional logs its failures through this writer, so it must
			// be set before any helper is fetched.
			_deboutObject = deboutObject;
			_alohaFOHFactory = factory;
			_tfCache = new Dictionary<int, Tender>();
			CompDataFromDB = new Dictionary<int, DiscountData>();
			PromoDataFromDB = new Dictionary<int, DiscountData>();
			// An exception from either of these two calls leaves the constructor, so no object is
			// built.
			_fenviviaFuncsObj = factory.GetFenviviaFuncs<IFenviviaFuncs17>();
			_fenviviaDepotObj = factory.GetFenviviaDepot();

			_fenviviaRadFuncsObj = GetOptional(() => factory.GetARadAPI<IARadFenviviaFuncs21>(), "IARadFenviviaFuncs21");
			_eFreqHelperObj = GetOptional(() => factory.GetTalleNoFreqHelper(), "SybeDorEFreqHelper");
			_loyaltyHelperObj = GetOptional(() => factory.GetARadAPI<SybeDorLoyaltyHelper>(), "SybeDorLoyaltyHelper");
			_loyaltyHelper2Obj = GetOptional(() => factory.GetARadAPI<SybeDorLoyaltyHelper2>(), "SybeDorLoyaltyHelper2");
			_loyaltyHelper4Obj = GetOptional(() => factory.GetARadAPI<SybeDorLoyaltyHelper4>(), "SybeDorLoyaltyHelper4");
			_loyaltyHelper5Obj = GetOptional(() => factory.GetARadAPI<SybeDorLoyaltyHelper5>(), "SybeDorLoyaltyHelper5");
			_refreshDispObj = GetOptional(() => factory.GetARadAPI<SybeDorRefreshDisplay>(), "SybeDorRefreshDisplay");
			_AlohaBusinessObjectsInterface = GetOptional(() => factory.GetARadAPI<SybeDorAlohaBusinessObjects>(), "SybeDorAlohaBusinessObjects");
		}

		/// <summary>
		/// Calls create once. Any exception becomes a log line with name and the message, and null
		/// comes back, which the class constraint allows.
		/// </summary>
		private T GetOptional<T>(Func<T> create, string name) where T : class
		{
			try
			{
				return create();
			}
			catch (Exception ex)
			{
				_deboutObject.Write("AlohaFOHObject could not create {0}: {1}", name, ex.Message);
				return null;
			}
		}
	}
}
