/*
 * One named string setting: the name is fixed at construction, Value changes go through
 * BindableBase.SetValue, and the two-argument constructor sets the field directly.
 */
using CalvoMex.MVVM;

namespace CalvoMex.Data
{
	public class Setting : BindableBase
	{
		public string Name { get; }

		private string _value;

		public string Value
		{
			get
			{
				return _value;
			}

			set
			{
				SetValue(ref _value, value);
			}
		}

		public Setting(string name)
		{
			this.Name = name;
		}

		public Setting(string name, string val)
		{
			this.Name = name;
			this._value = val;
		}
	}
}
