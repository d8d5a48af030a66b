using System;

namespace Torsalin.GenUI.Interfaces;

/// <summary>
/// <para>Интерфейс парта - главного партавключающего данные для открытия EditorPage.</para>
/// <para>При создании вторичных редакторов триггерируется сохранение данных в EditoPage.</para>
/// </summary>
public interface IPrimaryPart
{
    /// <summary>
    /// Событие сохранения.
    /// </summary>
    event EventHandler PrimaryDataSaved;

    /// <summary>
    /// Получить объект, который будет использован для сохранения при вызове вторичного редактора.
    /// </summary>
    object GetPrimaryData();

    /// <summary>
    /// Получить заголовок для вывода в палитре редакторов.
    /// </summary>
    string GetPrimaryTitle();
}
