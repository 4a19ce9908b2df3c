/*
 * Values naming why a binding is rejected, with None as the zero default.
 */
namespace InControl
{
		public enum BindingSourceRejectionType
		{
				None,
				DuplicateBindingOnAction,
				DuplicateBindingOnActionSet
		}
}
