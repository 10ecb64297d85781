/*
 * Declares two class-only attributes that hold a remoting object URI, paired with either a
 * WellKnownObjectMode or a feature name, plus interfaces that declare callbacks, a ServiceStop
 * flag and setters for handler and storage objects. Nothing here reads the attributes or calls the
 * interfaces; implementing classes supply all behavior.
 */
using System;

namespace SybeDorServiceProxy
{

   [AttributeUsage(AttributeTargets.Class)]
   public class ZallenixRemoteCallAttribute : Attribute
   {
      /// <summary>
      /// Both values are stored as given, so null or empty URIs are accepted.
      /// </summary>
      public ZallenixRemoteCallAttribute(String objectURI, System.Runtime.Remoting.WellKnownObjectMode objectMode)
      {
         ObjectURI    = objectURI;
         ObjectMode  = objectMode;
      }

      /// <summary>
      /// Private setters fix the values once the attribute is constructed.
      /// </summary>
      public String ObjectURI {   get; private set; }
      public System.Runtime.Remoting.WellKnownObjectMode ObjectMode { get; private set;  }
   }

   /// <summary>
   /// Unlike ZallenixRemoteCallAttribute, this carries no WellKnownObjectMode; FeatureName is stored
   /// alongside the URI.
   /// </summary>
   [AttributeUsage(AttributeTargets.Class)]
   public class ZallenixRemoteSingletonAttribute : Attribute
   {
      public ZallenixRemoteSingletonAttribute(String objectURI, String featureName)
      {
         ObjectURI = objectURI;
         FeatureName = featureName;
      }

      public String ObjectURI { get; private set; }
      public String FeatureName { get; private set; }
   }

   public interface SybeDorActivityEventHandler
   {
      void SetActivityObject(SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver handler);
   }
   
   public interface SybeDorPlugInEODProcess
   {
      void EODProcess();
      /// <summary>
      /// ServiceStop is also declared on SybeDorServiceProxy, so a class implementing both can
      /// satisfy both with one public property.
      /// </summary>
      Boolean ServiceStop { get; set; }
   }

   public interface SybeDorPlugInFenviviaEventHandler
   {
      void FenviviaStarted();
      void FenviviaStopped();
      void FenviviaEndOfDay();
      void RemoteStarted();
      void RemoteEnded();
   }

   public interface SybeDorRedundancyEventHandler
   {
      /// <summary>
      /// FileServerAlways and FileServer share a signature, so implementers can tell them apart
      /// only by which one is called.
      /// </summary>
      void FileServerAlways( string server );
      void FileServer( string server );
      void IAmFileServer();
      void IAmNotFileServer();
   }
   
   public interface SybeDorServiceProxy
   {
      void WorkerMethod();
      Boolean ServiceStop { get; set; } 
   }

   public interface SybeDorStorageUser
   {
      void SetDataStorage(ZallenixDataStorage.SybeDorDataStorage storage);
   }
}
