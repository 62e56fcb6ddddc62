/*
 * Editor contract for a config of type T: load fields, save fields, and report dirty and error
 * flags.
 */
namespace Ralsavel.DVRClient.EventConfigurator
{
    internal interface IConfigEditor<T>
    {
        void LoadFields(T config);
        void SaveFields(T config);

        bool FieldsChanged { get; }
        bool FieldErrorState { get; }
    }
}
