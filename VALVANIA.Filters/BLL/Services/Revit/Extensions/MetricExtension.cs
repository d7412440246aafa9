namespace VALVANIA.Filters.BLL.Services.Revit.Extensions;

/// <summary>
/// Методы расширения для преобразования и сравнения основных метрических величин
/// </summary>
public static class MetricExtension
{
    /// <summary> Переводим миллиметры в футы </summary>
    public static double ToFt(this double @this) => @this / 304.8;
    /// <summary> Переводим миллиметры в футы </summary>
    public static double ToFt(this int @this) => @this / 304.8;
    /// <summary> Переводим футы в миллиметры </summary>
    public static double ToMm(this double @this) => @this * 304.8;
    /// <summary> Переводим футы в миллиметры </summary>
    public static double ToMm(this int @this) => @this * 304.8;

    /// <summary> Переводим градусы в радианы </summary>
    public static double ToRadian(this double @this) => @this * Math.PI / 180;
    /// <summary> Переводим градусы в радианы </summary>
    public static double ToRadian(this int @this) => @this * Math.PI / 180;
    /// <summary> Переводим радианы в градусы </summary>
    public static double ToDegree(this double @this) => @this * 180 / Math.PI;
    /// <summary> Переводим радианы в градусы </summary>
    public static double ToDegree(this int @this) => @this * 180 / Math.PI;

    /// <summary>
    /// Сравнивает два значения с точностью accuracy
    /// </summary>
    public static bool EqualEps(this double? a, double? b, double accuracy = 0.0001)
    {
        // Null and zero count as the same value, so null compared with 0 is equal, while null
        // compared with 0.00001 is not.
        if ((a == null || a == 0) && (b == null || b == 0)) return true;
        if (a == null || b == null) return false;
        return EqualEps(a.Value, b.Value, accuracy);
    }

    /// <summary>
    /// Сравнивает два значения с точностью accuracy
    /// </summary>
    public static bool EqualEps(this double a, double b, double accuracy = 0.0001)
    {
        // Strict comparison: with the default 0.0001, 1.00005 equals 1.0, but a difference of
        // exactly 0.0001 does not count as equal.
        return Math.Abs(a - b) < accuracy;
    }
}
