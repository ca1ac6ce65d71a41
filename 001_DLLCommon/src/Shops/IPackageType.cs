/*
 * Shop package contract exposing settable PK_Order and PackType properties.
 */
using DLL_Common.Enums;

namespace DLL_Common.Shops
{
    public interface IPackageType
    {
        int PK_Order { get; set; }
        ePackType PackType { get; set; }
    }
}
