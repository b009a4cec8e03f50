/*
 * Holds WPF ValidationRule classes that bindings call to check edited values. They cover device
 * functions allowed per device type, IP addresses, date, real-number and integer ranges, and
 * e-mail text. Each rule starts from a valid result and replaces it with a failure carrying text
 * from its Translator. The file also has a markup extension that lists an enum's values and two
 * event-argument classes that compare by their payload.
 */
using System;
using System.Globalization;
using System.Net;
using System.Windows.Controls;
using System.Text.RegularExpressions;
using System.Windows.Markup;
using ZensaVel;


namespace RemoteSW.Views
{
  #region OutputValidationRule
  public class OutputValidationRule : ValidationRule
  {
    /// <summary>
    /// This field is overwritten on every Validate call and is only read inside that call.
    /// </summary>
    private OutputFunction _selectedItem;
    /// <summary>
    /// The default ModuLaserSTD accepts every function. Only ModuLaserCMD restricts the choice.
    /// </summary>
    private DeviceType _deviceType = DeviceType.ModuLaserSTD;

    public Languages.ITranslator Translator { get; set; }

    public DeviceType DeviceType
    {
      get { return _deviceType; }
      set { _deviceType = value; }
    }

    /// <summary>
    /// This is read only when a failure is built, so Translator must be set before an invalid value
    /// arrives. A null Translator throws here.
    /// </summary>
    public string ErrorMessage
    {
      get { return Translator["PUT_ERR_INVALID"]; }
    }

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
      // The value is unboxed to OutputFunction, so a value of another type throws out of Validate.
      _selectedItem = (OutputFunction)value;

      ValidationResult result = new ValidationResult(true, null);

      // For ModuLaserCMD the five listed functions fail, so LaserFault is rejected while any other
      // output function passes.
      if (_deviceType == DeviceType.ModuLaserCMD)
      {
        if ((_selectedItem == OutputFunction.FilterBlocked)
          || (_selectedItem == OutputFunction.FilterRemoved)
          || (_selectedItem == OutputFunction.LaserFault)
          || (_selectedItem == OutputFunction.FlowFault)
          || (_selectedItem == OutputFunction.BlowerFault))
        {
          result = new ValidationResult(false, ErrorMessage);
        }
      }

      return result;
    }
  }
  #endregion // OutputValidationRule

  #region InputValidationRule
  public class InputValidationRule : ValidationRule
  {
    private InputFunction _selectedItem = InputFunction.Unused;
    private DeviceType _deviceType = DeviceType.ModuLaserSTD;
    public Languages.ITranslator Translator { get; set; }

    public DeviceType DeviceType
    {
      get { return _deviceType; }
      set { _deviceType = value; }
    }

    public string ErrorMessage
    {
      get { return Translator["PUT_ERR_INVALID"]; }
    }

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
      _selectedItem = (InputFunction)value;

      ValidationResult result = new ValidationResult(true, null);

      // For ModuLaserCMD only these two input functions fail. Every other function, and every
      // function on other device types, passes.
      if (_deviceType == DeviceType.ModuLaserCMD)
      {
        if ((_selectedItem == InputFunction.RemoteClassifireOverride) || (_selectedItem == InputFunction.RemoteDayNight))
        {
          result = new ValidationResult(false, ErrorMessage);
        }
      }

      return result;
    }
  }
  #endregion // InputValidationRule

  #region IPAddressValidationRule
  public class IPAddressValidationRule : ValidationRule
  {
    public Languages.ITranslator Translator { get; set; }

    public string ErrorMessage
    {
      get { return Translator["ERR_COMM_INCORRECTIP"]; }
    }

    /// <summary>
    /// The address's bytes are written as decimal numbers joined by dots and that text is parsed
    /// back. The result depends only on whether the parse succeeds.
    /// </summary>
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
      IPAddress ipAddress = (IPAddress)value;
      ValidationResult result = new ValidationResult(true, null);

      Byte[] addressBytes = ipAddress.GetAddressBytes();
      String ipString = "";
      int i = 0;
      foreach (Byte b in addressBytes)
      {
        if (i < 3)
        {
          ipString += b + ".";
        }
        else
        {
          ipString += b;
        }
        ++i;
      }
      if (!IPAddress.TryParse(ipString, out ipAddress))
      {
        result = new ValidationResult(false, ErrorMessage);
      }

      return result;
    }
  }
  #endregion

  #region DateRangeValidationRule
  public class DateRangeValidationRule : ValidationRule
  {
    /// <summary>
    /// The default range runs from 1 January 2000 to 1 January 2100. Both ends are accepted,
    /// because only values strictly outside them fail.
    /// </summary>
    DateTime _minValue = new DateTime(2000, 01, 01);
    DateTime _maxValue = new DateTime(2100, 01, 01);

    public Languages.ITranslator Translator { get; set; }

    public DateTime MinValue
    {
      get { return _minValue; }
      set { _minValue = value; }
    }

    public DateTime MaxValue
    {
      get { return _maxValue; }
      set { _maxValue = value; }
    }

    public string ErrorMessage
    {
      // The bounds are appended using DateTime's default text form for the current culture.
      get { return Translator["PUT_ERR_INVALID"] + " [" + _minValue + " - " + _maxValue + "]"; }
    }

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
      ValidationResult result = new ValidationResult(true, null);

      try
      {
        // Unboxing a value that is not a DateTime throws InvalidCastException. The catch below
        // turns that into a failed result.
        if (((DateTime)value < MinValue) || ((DateTime)value > MaxValue))
        {
          result = new ValidationResult(false, ErrorMessage);
        }
      }
      catch (InvalidCastException ex)
      {
        result = new ValidationResult(false, ErrorMessage);
      }

      return result;
    }
  }
  #endregion

  #region DoubleRangeValidationRule
  public class DoubleRangeValidationRule : ValidationRule
  {
    /// <summary>
    /// Both bounds default to -1, so until they are set only -1 passes.
    /// </summary>
    double _minValue = -1;
    double _maxValue = -1;

    public Languages.ITranslator Translator { get; set; }

    public double MinValue
    {
      get { return _minValue; }
      set { _minValue = value; }
    }

    public double MaxValue
    {
      get { return _maxValue; }
      set { _maxValue = value; }
    }

    public string ErrorMessage
    {
      get { return Translator["PUT_ERR_INVALID"] + " [" + _minValue + " - " + _maxValue + "]"; }
    }

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
      String valueString = (String)value;
      ValidationResult result = new ValidationResult(true, null);

      double tmpVal = 0;

      // The text is parsed with double.TryParse. With bounds 0 and 20, "12.5" passes, "25" fails
      // the range check and text that does not parse fails outright.
      if (double.TryParse(valueString, out tmpVal))
      {
        if ((tmpVal < MinValue) || (tmpVal > MaxValue))
        {
          result = new ValidationResult(false, ErrorMessage);
        }
      }
      else
      {
        result = new ValidationResult(false, ErrorMessage);
      }

      return result;
    }
  }
  #endregion

  #region EmailValidationRule
  public class EmailValidationRule : ValidationRule
  {
    public Languages.ITranslator Translator { get; set; }

    public string ErrorMessage
    {
      get { return Translator["DS_INVALID_EMAIL_FORMAT"]; }
    }

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
      // Only trailing spaces are trimmed. Leading spaces stay and make the pattern fail.
      string email = ((string)value).TrimEnd(new char[] { ' ' });

      ValidationResult result = new ValidationResult(true, null);

      // check email address
      if (!Regex.IsMatch(email.ToLower(), @"\A(?:[a-z0-9_-]+(?:\.[a-z0-9_-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z"))
      {
        result = new ValidationResult(false, ErrorMessage);
      }

      return result;
    }
  }
  #endregion // EmailValidationRule

  #region EnumValues
  public sealed class EnumValues : MarkupExtension
  {
    private readonly Type _enumType;
    public EnumValues(Type enumType) { _enumType = enumType; }
    /// <summary>
    /// Enum.GetValues runs on every ProvideValue call and returns all members of the type given in
    /// XAML. A type that is not an enum makes it throw.
    /// </summary>
    public override Object ProvideValue(IServiceProvider serviceProvider) { return Enum.GetValues(_enumType); }
  }
  #endregion // EnumValues

  #region IntRangeValidationRule
  public class IntRangeValidationRule : ValidationRule
  {
    /// <summary>
    /// Both bounds default to -1, so unless XAML sets them only the value -1 is accepted.
    /// </summary>
    int _minValue = -1;
    int _maxValue = -1;

    public Languages.ITranslator Translator { get; set; }

    public int MinValue
    {
      get { return _minValue; }
      set { _minValue = value; }
    }

    public int MaxValue
    {
      get { return _maxValue; }
      set { _maxValue = value; }
    }

    public string ErrorMessage
    {
      get { return Translator["PUT_ERR_INVALID"] + " [" + _minValue + " - " + _maxValue + "]"; }
    }

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
      String valueString = (String)value;
      ValidationResult result = new ValidationResult(true, null);

      int tmpVal = 0;

      // int.TryParse rejects fractions and numbers beyond the int range, so "3.5" or "3000000000"
      // fail rather than being range-checked.
      if (int.TryParse(valueString, out tmpVal))
      {
        if ((tmpVal < MinValue) || (tmpVal > MaxValue))
        {
          result = new ValidationResult(false, ErrorMessage);
        }
      }
      else
      {
        result = new ValidationResult(false, ErrorMessage);
      }

      return result;
    }
  }
  #endregion // IntRangeValidationRule

  #region RecentFilesEvent
  public class RecentFilesEventArgs : EventArgs
  {
    public string FilePath { get; private set; }

    public override bool Equals(object obj)
    {
      // Equality compares only FilePath, as an ordinal string comparison. Null or any other type
      // gives false.
      if (obj is RecentFilesEventArgs && ((RecentFilesEventArgs)obj).FilePath == FilePath)
      {
        return true;
      }
      else
      {
        return false;
      }
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    public RecentFilesEventArgs(string filePath)
    {
      FilePath = filePath;
    }
  }
  #endregion // RecentFilesEvent

  #region Msg Box Event
  public class MsgBoxEventArgs : EventArgs
  {
    public bool Result { get; private set; }

    /// <summary>
    /// The parameterless constructor leaves Result false.
    /// </summary>
    public MsgBoxEventArgs() { }

    public MsgBoxEventArgs(bool result)
    {
      this.Result = result;
    }

    public override bool Equals(object obj)
    {
      // Two instances are equal when their Result flags match. Null or any other type gives
      // false.
      if (obj is MsgBoxEventArgs && ((MsgBoxEventArgs)obj).Result == this.Result)
      {
        return true;
      }
      else
      {
        return false;
      }
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
  }
  #endregion // Msg Box Event
}
