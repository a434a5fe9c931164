/*
 * Declares a parameterless void delegate for change notifications in the lower-case communication
 * namespace.
 */
namespace communication {
	public delegate void ChangedEventHandler();
}
