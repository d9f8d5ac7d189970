using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Objects;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using TouchModel = Evvofen.ObvoRa.Model.MicTemplates;

namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Abstract
{
  /// <summary>
  /// Базовый класс объектов сенсорного устройства ввода команд
  /// </summary>
  [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
  public abstract class TouchMicTemplateObject : EvvofenViewModelBase, ITouchMicTemplateObject
  {
    #region Поля

    /// <summary>
    /// Минимальный размер шрифта
    /// </summary>
    public const int MinimumFontSize = 32;

    #endregion
    #region Конструктор

    /// <summary>
    /// Создает объект на указанной странице
    /// </summary>
    protected TouchMicTemplateObject(ITouchMicTemplatePage page)
    {
      // Page stays fixed after construction because its setter is private; ID assignment and Index
      // both depend on it.
      Page = page;
    }

    #endregion
    #region Вычислимые свойства

    /// <summary>
    /// Гарантированный размер шрифта в кнопке (равняется 1/3.5 от высоты кнопки, но не менее регламентируемого)
    /// </summary>
    public double FontSize { get { return Math.Max(MinimumFontSize, Height / 3.5); } }

    /// <summary>
    /// Координата нижнего края области кнопки [(Top + Height) по определению]
    /// </summary>
    public int Bottom { get { return Top + Height; } }

    /// <summary>
    /// Координата правого края области кнопки [(Left + Width) по определению]
    /// </summary>
    public int Right { get { return Left + Width; } }

    #endregion
    #region Реализация интерфейса ITouchMicTemplateObject

    #region Свойства

    private int? id;
    /// <summary>
    /// Уникальный идентификатор экранного объекта. Образец настройки (конфигурирования)
    /// атрибута интерфейса. Идентификаторы экранных объектов внутри страницы МнМШ должны
    /// быть уникальны. Экранные объекты с одинаковыми идентификаторами будут иметь одинако
    /// вые настройки выводимых для них атрибутов. Идентификаторы экранных объектов могут
    ///повторяться на различных страницах МнМШ, если необходимо использование настроек
    /// атрибутов экранных объектов по образцу. Идентификатор 65535 не может быть ассоциирован
    /// с экранными объектами и зарезервирован для использования при активации (деактивации)
    /// подэкранов, которые определяются уникальным для каждого устройства экрана 65535.
    /// </summary>
    public int ID { get { if (!id.HasValue) { id = 0; id = Page.NextObjectID(); } return id.Value; } set { id = value; } }

    /// <summary>
    /// Порядковый номер объекта на странице
    /// </summary>
    public ushort Index { get { if (Page != null && Page.Objects != null && Page.Objects.Contains(this)) return (ushort)(Page.Objects.IndexOf(this) + 1); else return 0; } }

    private bool isSelected;
    /// <summary>
    /// Задает, выбран ли пользователем данный объект
    /// </summary>
    public bool IsSelected
    {
      get { return isSelected; }
      // Only selection raises change notification; size, position and ID changes are not announced
      // to bindings by this class.
      set { isSelected = value; RaisePropertyChanged(() => IsSelected); }
    }

    /// <summary>
    /// Страница сенсорного устройства ввода команд, на которой расположен объект
    /// </summary>
    public ITouchMicTemplatePage Page { get; private set; }

    #endregion

    #region Методы

    /// <summary>
    /// Создает копию объекта
    /// </summary>
    public abstract ITouchMicTemplateObject Clone();

    /// <summary>
    /// Описание действия, которое производит объект
    /// </summary>
    public abstract string ActionDescription { get; }

    /// <summary>
    /// Создает модель объекта
    /// </summary>
    public abstract TouchModel.TouchMicTemplateObject GenerateModel();

    /// <summary>
    /// Формирует объект конфигурации из его модели 
    /// </summary>
    public static TouchMicTemplateObject FromModel(ITouchMicTemplatePage page, TouchModel.TouchMicTemplateObject model)
    {
      // Кнопка
      var button = model as TouchModel.TouchMicTemplateActionButton;
      if (button != null)
      {
        // The page is passed to the constructor before ParseModel runs, because ParseModel assigns
        // ID and other members that may rely on Page.
        var result = new ActionButton(page);
        result.ParseModel(button);
        return result;
      }

      // Панель иконок
      var iconPanel = model as TouchModel.TouchMicTemplateIconPanel;
      if (iconPanel != null)
      {
        var result = new TouchMicTemplateIconPanel(page);
        result.ParseModel(iconPanel);
        return result;
      }

      // Пикер зон
      var zonePicker = model as TouchModel.TouchMicTemplateZonePicker;
      if (zonePicker != null)
      {
        // Only the AccessCode destination gets its own picker; every other destination type,
        // including ones added later, falls through to the zone group picker below.
        switch (zonePicker.DestinationType)
        {
          case TouchModel.DestinationType.AccessCode:
            {
              var result = new AllZoneAccessCodePicker(page);
              result.ParseModel(zonePicker);
              return result;
            }
        }
        // по умолчанию создаем пикер зон в группах
        var zoneGroupPickerResult = new ZoneGroupPicker(page);
        zoneGroupPickerResult.ParseModel(zonePicker);
        return zoneGroupPickerResult;
      }

      // Ввод данных
      var dataEntry = model as TouchModel.TouchMicTemplateDataEntry;
      if (dataEntry != null)
      {
        var result = new TouchMicTemplateDataEntry(page);
        result.ParseModel(dataEntry);
        return result;
      }

      // Виджет "Разбор полетов"
      var fasWidget = model as TouchModel.TouchMicTemplateFasWidget;
      if (fasWidget != null)
      {
        var result = new FasWidget(page);
        result.ParseModel(fasWidget);
        return result;
      }

      // Models of any other type yield null, so callers must handle a null result.
      return null;
    }

    /// <summary>
    /// Коммитит данные объекта в модель
    /// </summary>
    protected void ApplyToModel(TouchModel.TouchMicTemplateObject m)
    {
      // Reading ID here assigns one from the page if none was set, so the written model always
      // carries a page-issued or parsed identifier.
      m.ID = ID;
      m.Height = Height;
      m.Left = Left;
      m.Top = Top;
      m.Width = Width;
    }


    /// <summary>
    /// Разбирает данные из модели
    /// </summary>
    public virtual void ParseModel(TouchModel.TouchMicTemplateObject model)
    {
      // Assigning ID here keeps the stored identifier, so a parsed object never draws a fresh one
      // from the page.
      ID = model.ID;
      Height = model.Height;
      Left = model.Left;
      Top = model.Top;
      Width = model.Width;
    }

    /// <summary>
    /// The base object owns no child view models; subclasses that hold children override this.
    /// </summary>
    protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects { get { yield break; } }

    #endregion

    #region Размеры и положение

    /// <summary>
    /// Ширина объекта
    /// </summary>
    public int Width { get; set; }

    /// <summary>
    /// Высота объекта
    /// </summary>
    public int Height { get; set; }

    /// <summary>
    /// Верхняя координата объекта
    /// </summary>
    public int Top { get; set; }

    /// <summary>
    /// Левая координата объекта
    /// </summary>
    public int Left { get; set; }

    #endregion

    #endregion
  }
}
