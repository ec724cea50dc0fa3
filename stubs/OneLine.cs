// Stand-in for the OneLine inspector package: its attributes only change how the editor draws a field.
using System;

namespace OneLine {
    public class SeparatorAttribute : Attribute {
        public readonly string text;
        public SeparatorAttribute( string text ) { this.text = text; }
    }

    public class OneLineAttribute : Attribute { }

    public class HideLabelAttribute : Attribute { }
}
