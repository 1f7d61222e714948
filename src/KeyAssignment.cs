/*
 * Holds one key's row: its key index, display name and assignment text. Setting keyName or
 * keyAssignment raises PropertyChanged so bound views refresh. Equality compares key index and
 * assignment text, and the hash uses the key index alone, so equal rows always share a hash.
 */
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows;

namespace Meltazo {
	public class KeyAssignment : System.ComponentModel.INotifyPropertyChanged {
		private CTHIDRpALibrary.CTKEYBOARD_KeyIndex _keyIndex;
		private string _keyName;
		private string _keyAssignment;

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName) {
			if ((this.PropertyChanged != null)) {
				this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Assigning through the properties raises PropertyChanged here, but no handler can be
		/// attached yet, so the null check in OnPropertyChanged skips the call.
		/// </summary>
		public KeyAssignment(CTHIDRpALibrary.CTKEYBOARD_KeyIndex aKeyIndex, string aKeyName, string aKeyAssignment) {
			this.keyIndex = aKeyIndex;
			this.keyName = aKeyName;
			this.keyAssignment = aKeyAssignment;
		}

		/// <summary>
		/// Unlike the other two properties, setting keyIndex raises no PropertyChanged.
		/// </summary>
		public CTHIDRpALibrary.CTKEYBOARD_KeyIndex keyIndex {
			get {
				return this._keyIndex;
			}
			set {
				this._keyIndex = value;
			}
		}

		public string keyName {
			get {
				return this._keyName;
			}
			set {
				this._keyName = value;
				this.OnPropertyChanged("keyName");
			}
		}

		public string keyAssignment {
			get {
				return this._keyAssignment;
			}
			set {
				this._keyAssignment = value;
				this.OnPropertyChanged("keyAssignment");
			}
		}

		// Rows are equal when they give a key the same assignment text (the pages' Contains check).
		public override bool Equals(object obj) {
			KeyAssignment ka = obj as KeyAssignment;
			return ka != null && ka.keyIndex == this.keyIndex && ka.keyAssignment == this.keyAssignment;
		}

		public override int GetHashCode() {
			return this.keyIndex.GetHashCode();
		}
    }
}
