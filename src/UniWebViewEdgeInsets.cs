using UnityEngine;
using System;

/// <summary>
/// Contains edge inset definition for a `UniWebView`. 
/// <br/>
/// Used to define how much child `UniWebView` view should be inset from the parent when added as subview.
/// <br/>
/// Only works for iOS platform for now.
/// </summary>
[Serializable]
public class UniWebViewEdgeInsets {

	public int top;
	public int left;
	public int bottom;
	public int right;

	public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight) {
		top = aTop;
		left = aLeft;
		bottom = aBottom;
		right = aRight;
	}

	/// <summary>
	/// Equal insets always give equal hashes, because the hash depends only on the sum of the four
	/// sides.
	/// </summary>
	public override int GetHashCode() {
		return (top + left + bottom + right).GetHashCode();
	}

	public override bool Equals (object obj) {
		if (obj == null || GetType() != obj.GetType()) {
			return false;
		}
		
		UniWebViewEdgeInsets temp = (UniWebViewEdgeInsets)obj;
		return (top == temp.top && left == temp.left && bottom == temp.bottom && right == temp.right);
	}

	/// <summary>
	/// Two nulls compare equal. A null compared with a non-null is unequal, and Equals is never
	/// called on null.
	/// </summary>
	public static bool operator ==(UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2) {
		if (ReferenceEquals(inset1, null)) {
			return ReferenceEquals(inset2, null);
		}
		return inset1.Equals(inset2);
	}

	public static bool operator !=(UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2) {
		return !(inset1 == inset2);
	}
}
