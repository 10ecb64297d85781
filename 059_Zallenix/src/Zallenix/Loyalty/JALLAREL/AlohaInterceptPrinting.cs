/*
 * A COM-visible print interceptor. It declares a subscription to receipt documents and passes the
 * XML it receives in PrintXML to a controller from LoyaltyClientController, returning the
 * controller's result as the text to print. The controller is created lazily on first need and
 * cached in m_LS. If none can be created, PrintXML returns the input unchanged. PrePrint and
 * PostPrint do nothing, and the static functions add and remove an Implemented Categories subkey
 * during COM registration.
 */
using System;
using System.Runtime.InteropServices;
using App.CheckSession;
using InterceptPrinting;
using Controllers;
using AlohaFOHLib;

namespace Zallenix.Loyalty.JALLAREL
{
   /// <summary>
   /// This is a generic Aloha interceptor class used to interface with the 
   /// custom server as an printer inteceptor in the Aloha FOH.
   /// </summary>
   [ComVisible(true)]
   [Guid("69C3C0AB-E46A-4EFF-8321-05F5ECA42ADC")]
   public class AlohaInterceptPrinting : IInterceptAlohaPrinting2, IInterceptAlohaPrinting, IInterceptPrintLicense
   {
      private ICheckController m_LS;

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      private ICheckController GetController()
      {
         // The controller is created on first use rather than in the constructor. A null result is
         // not cached, so the factory is tried again on the next call.
         if (m_LS == null)
            m_LS = LoyaltyClientController.CreateObject();
         return m_LS;
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public NOTIFY_OPTIONS[] GetNotifyOptions()
      {
         NOTIFY_OPTIONS[] Options = new NOTIFY_OPTIONS[]
         {
         NOTIFY_OPTIONS.DELIVER_TO_CLIENT,
         };
         return Options;
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public DOCTYPES[] GetSubscribeOptions()
      {
         // Only receipts are requested, and no other document type is subscribed.
         DOCTYPES[] Types = new DOCTYPES[]
         {
         DOCTYPES.RECEIPT,
         };
         return Types;
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void PostPrint(DOCTYPES DocType, string XmlPrintStream)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void PrePrint(DOCTYPES DocType, string XmlPrintStream)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public string PrintXML(int FOHDocumentType, string xmlIn)
      {
         // GetController is called twice, but the second call returns the instance cached by the
         // first.
         if (GetController() != null)
            return GetController().InterceptPrint(FOHDocumentType, xmlIn);
         // With no controller, the XML is returned untouched, so printing goes ahead as if it were
         // not intercepted.
         return xmlIn;
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public string GetLicInfo()
      {
         // Answers the printing licensing query with a fixed string.
         return "PRINTING-LICENSE-CODE-PLACEHOLDER";
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      [System.Runtime.InteropServices.ComRegisterFunction]
      private static void RegisterServerInPrinting(string key)
      {
         // Uses the same Substring(18) trimming as the activity handler, with this class's
         // category subkey. Errors are not caught.
         Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(key.Substring(18) + "\\Implemented Categories\\{D0579B21-8915-4851-B99F-798F51E2A3BB}");
         Console.WriteLine("BelmeRio AlohaInterceptPrinting - Registration called...");
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      [System.Runtime.InteropServices.ComUnregisterFunction]
      static void UnregisterServerInPrinting(string key)
      {
         // Failures, including a subkey that is already gone, are swallowed.
         try
         {
            Microsoft.Win32.Registry.ClassesRoot.DeleteSubKey(key.Substring(18) + "\\Implemented Categories\\{D0579B21-8915-4851-B99F-798F51E2A3BB}");
            Console.WriteLine("BelmeRio AlohaInterceptPrinting - UnRegistration called...");
         }
         catch (Exception) { }
      }
      /// <summary>
      /// The constructor does no work; the controller is made on demand by GetController.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public AlohaInterceptPrinting()
      {
      }
   }
}
