/// <summary>Description of an import transaction; the pages only construct it.</summary>
public class TransctionDescription
{
}
