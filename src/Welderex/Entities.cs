/*
 * Declares plain data structs passed around by the Welderex code: a latitude and longitude pair,
 * an error with id and message, and a store product whose price is kept as text.
 */
using System;

namespace Welderex
{
	public struct Location
	{
		public double Latitude;
		public double Longitude;
	}
   
	public struct Error
	{
		public int Id;
		public string Message;
	}
	   
	public struct SKProduct
	{
		public string LocalizedDescription;
		public string LocalizedTitle;
		public string Price;
		public string ProductIdentifier;
	}
   
   public struct PromotionResultInfo
	{
		/// <summary>
		/// type says which of the following fields carries the result, so readers check it before
		/// reading a value.
		/// </summary>
		public PromotionResultDataType type;
		public string stringResult;
		public int intResult;
		public IntPtr virtualGoodResult;
		public IntPtr virtualCurrencyResult;
	}
}
