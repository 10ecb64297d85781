namespace ZallenixDataStorage
{
   /// <summary>
   /// The store the host hands to SybeDorStorageUser plug-ins through SetDataStorage. No plug-in
   /// here calls a member on it.
   /// </summary>
   public interface SybeDorDataStorage
   {
   }
}
