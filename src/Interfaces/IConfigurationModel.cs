namespace Sellerix.Configuration.Interfaces;

/// <summary>
/// Options that name the configuration section they are bound from.
/// </summary>
public interface IConfigurationModel
{
    string SectionName { get; }
}
