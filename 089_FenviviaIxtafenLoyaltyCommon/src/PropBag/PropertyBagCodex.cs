/*
 * Writes and reads property bags for a given format version. toStream has a projector write the
 * bag through a PropertyBagOutputStream. fromStream has a parser fill a PropertyBagBuilder from a
 * PropertyBagInputStream and returns the builder's product.
 */
using System.IO; 
namespace Fenvivia.Ixtafen.Loyalty.Common.PropBag
{ 
public class PropertyBagCodex  
{
    public PropertyBagCodex() {
    }  
   
   public static void toStream(ReadOnlyPropertyBag bag, Stream output, int version) {
      var outStream = new PropertyBagOutputStream(output, version); 
      var projector = new PropertyBagStreamProjector(outStream, version); 
      // The cast means any ReadOnlyPropertyBag that is not a PropertyBagImpl throws
      // InvalidCastException here.
      projector.produce((PropertyBagImpl)bag);
   }
   
   public static PropertyBag fromStream(Stream input, int version) { 
      var pb = new PropertyBagBuilder();
      var inputArchive = new PropertyBagInputStream(input, version); 
      var bagParser = new PropertyBagStreamParser(pb, inputArchive, version);
      bagParser.consume("", null); 
      return pb.product(); 
   }
  } 
}
