/*
 * Ways of binding a layer to data, numbered 0 through 2.
 */
namespace MapXLib
{
    public enum BindLayerTypeConstants
    {
        miBindLayerTypeNormal = 0,
        miBindLayerTypeXY = 1,
        miBindLayerTypePointRef = 2,
    }
}
