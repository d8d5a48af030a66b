/*
 * Integer codes for aggregation modes; the values skip 3, so 3 has no named member.
 */
namespace MapXLib
{
    public enum AggregationFunctionConstants
    {
        miAggregationSum = 0,
        miAggregationAverage = 1,
        miAggregationCount = 2,
        miAggregationIndividual = 4,
        miAggregationAuto = 5,
    }
}
