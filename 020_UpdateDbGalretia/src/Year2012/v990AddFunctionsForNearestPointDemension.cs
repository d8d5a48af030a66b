/*
 * Creates two SQL Server scalar functions for the distance between two points given in degrees of
 * latitude and longitude. CalcAngleDelta returns the central angle in radians, and LineLength
 * multiplies that angle by 6371.3, the Earth radius in kilometres. Revert drops LineLength first,
 * since it calls CalcAngleDelta.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    /// <summary>
    /// Добавление функций CalcAngleDelta и LineLength для определения ближайшего расстояния до точки
    /// </summary>
    [Migration(990)]
    public class v990AddFunctionsForNearestPointDemension : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                return "Добавить функции CalcAngleDelta и LineLength для определения ближайшего расстояния до точки";
            }
        }

        public void Apply()
        {
            // Each script first drops any existing function of the same name. CalcAngleDelta runs
            // first, and LineLength calls it. Example: from (0,0) to (0,60) the angle is
            // ATAN(0.866/0.5) ≈ 1.047 radians, and LineLength gives ≈ 6672 km.
            Database.ExecuteNonQuery(@"
IF OBJECT_ID (N'dbo.CalcAngleDelta', N'FN') IS NOT NULL
    DROP FUNCTION dbo.CalcAngleDelta;
GO

CREATE FUNCTION [dbo].[CalcAngleDelta]
(
-- Add the parameters for the function here
@lat1 float,
@lon1 float,
@lat2 float,
@lon2 float
)
RETURNS float
AS
BEGIN
DECLARE @Result float, @RadLong1 float, @RadLat1 float, @RadLong2 float, @RadLat2 float, @CosLat1 float, @CosLat2 float, @SinLat1 float, @SinLat2 float, @DeltaLong float, @DeltaLat float, @SinDeltaLong float, @CosDeltaLong float

set @Result = 0.0

set @RadLong1 = RADIANS(@lon1);
set @RadLat1 = RADIANS(@lat1);
set @RadLong2 = RADIANS(@lon2);
set @RadLat2 = RADIANS(@lat2);

set @CosLat1 = COS(@RadLat1);
set @CosLat2 = COS(@RadLat2);
set @SinLat1 = SIN(@RadLat1);
set @SinLat2 = SIN(@RadLat2);

set @DeltaLong = ABS(@RadLong2 - @RadLong1);
set @DeltaLat = ABS(@RadLat1 - @RadLat2);

set @SinDeltaLong = SIN(@DeltaLong);
set @CosDeltaLong = COS(@DeltaLong);

set @Result = ATAN(SQRT((@CosLat2 * @SinDeltaLong) * (@CosLat2 * @SinDeltaLong) + (@CosLat1 * @SinLat2 - @SinLat1 * @CosLat2 * @CosDeltaLong) * (@CosLat1 * @SinLat2 - @SinLat1 * @CosLat2 * @CosDeltaLong)) / (@SinLat1 * @SinLat2 + @CosLat1 * @CosLat2 * @CosDeltaLong));
RETURN @Result

END
");

            Database.ExecuteNonQuery(@"
IF OBJECT_ID (N'dbo.LineLength', N'FN') IS NOT NULL
    DROP FUNCTION dbo.LineLength;
GO

CREATE FUNCTION [dbo].[LineLength] 
(
	@lat1 float,
	@lon1 float,
	@lat2 float,
	@lon2 float
)
RETURNS float
AS
BEGIN
	DECLARE @Result float, @EarthRadiusAverage float
	
	set @Result = 0.0;
	set @EarthRadiusAverage = 6371.3;

	set @Result = @EarthRadiusAverage * dbo.CalcAngleDelta(@lat1,@lon1,@lat2,@lon2);

	RETURN @Result

END
");
        }

        public void Revert()
        {
            // Each drop is guarded by an existence check, so a missing function is skipped.
            Database.ExecuteNonQuery(@"
IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[LineLength]') AND type in (N'FN', N'IF', N'TF', N'FS', N'FT'))
DROP FUNCTION [dbo].[LineLength]
");
            Database.ExecuteNonQuery(@"
IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[CalcAngleDelta]') AND type in (N'FN', N'IF', N'TF', N'FS', N'FT'))
DROP FUNCTION [dbo].[CalcAngleDelta]
");
        }
    }
}
