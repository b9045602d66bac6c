// Stand-in for the BarcodeLib library: the barcode symbology enum that 001's PriceTag2Image uses.
namespace BarcodeLib
{
    public enum TYPE
    {
        UNSPECIFIED,
        UPCA,
        UPCE,
        EAN13,
        EAN8,
        CODE39,
        CODE128
    }
}
