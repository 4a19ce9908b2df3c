/// <summary>
/// Three save-file handling modes, implicitly 0 to 2, with None as default.
/// </summary>
public enum ManageSaveFile
{
    None,
    SingleFile,
    MultipleFiles
}
