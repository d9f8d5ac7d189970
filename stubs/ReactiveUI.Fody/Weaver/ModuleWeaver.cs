// Stands in for the weaver of ReactiveUI.Fody (not served by any registry): every auto-property
// marked [Reactive] on a ReactiveObject gets a setter that calls ReactiveUI's
// IReactiveObjectExtensions.RaiseAndSetIfChanged, so setting it raises the change notification.
using System.Collections.Generic;
using System.Linq;
using Fody;
using Mono.Cecil;
using Mono.Cecil.Cil;
using Mono.Cecil.Rocks;

namespace ReactiveUI.Fody
{
    public class ModuleWeaver : BaseModuleWeaver
    {
        const string ReactiveAttributeName = "ReactiveUI.Fody.Helpers.ReactiveAttribute";

        public override IEnumerable<string> GetAssembliesForScanning()
        {
            yield return "ReactiveUI";
        }

        public override bool ShouldCleanReference => false;

        public override void Execute()
        {
            var extensions = FindTypeDefinition("ReactiveUI.IReactiveObjectExtensions");
            var raiseAndSet = extensions.Methods.Single(m => m.Name == "RaiseAndSetIfChanged" && m.Parameters.Count == 4);
            var reactiveObject = FindTypeDefinition("ReactiveUI.IReactiveObject");

            foreach (var type in ModuleDefinition.GetTypes().Where(t => t.IsClass))
            {
                foreach (var property in type.Properties.Where(p => p.CustomAttributes.Any(a => a.AttributeType.FullName == ReactiveAttributeName)))
                {
                    if (!Implements(type, reactiveObject))
                        throw new WeavingException($"{type.FullName}.{property.Name}: [Reactive] needs a class that implements IReactiveObject");
                    if (property.SetMethod == null)
                        throw new WeavingException($"{type.FullName}.{property.Name}: [Reactive] needs a setter");

                    var field = FindBackingField(property);
                    if (field == null)
                        throw new WeavingException($"{type.FullName}.{property.Name}: [Reactive] needs an auto-property");

                    WeaveSetter(type, property, field, raiseAndSet);
                }
            }
        }

        bool Implements(TypeDefinition type, TypeDefinition interfaceType)
        {
            for (var t = type; t != null; t = t.BaseType?.Resolve())
            {
                if (t.Interfaces.Any(i => i.InterfaceType.Resolve()?.FullName == interfaceType.FullName))
                    return true;
            }
            return false;
        }

        static FieldDefinition FindBackingField(PropertyDefinition property)
        {
            var set = property.SetMethod.Body.Instructions.FirstOrDefault(i => i.OpCode == OpCodes.Stfld);
            return (set?.Operand as FieldReference)?.Resolve();
        }

        void WeaveSetter(TypeDefinition type, PropertyDefinition property, FieldDefinition field, MethodDefinition raiseAndSet)
        {
            // The declaring type as seen from inside itself (Foo<T> for a generic class).
            TypeReference self = type;
            FieldReference fieldRef = field;
            if (type.HasGenericParameters)
            {
                var instance = new GenericInstanceType(type);
                foreach (var parameter in type.GenericParameters)
                    instance.GenericArguments.Add(parameter);
                self = instance;
                fieldRef = new FieldReference(field.Name, field.FieldType, instance);
            }

            var call = new GenericInstanceMethod(ModuleDefinition.ImportReference(raiseAndSet));
            call.GenericArguments.Add(self);
            call.GenericArguments.Add(property.PropertyType);

            var body = property.SetMethod.Body;
            body.Instructions.Clear();
            body.ExceptionHandlers.Clear();
            var il = body.GetILProcessor();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldflda, fieldRef);
            il.Emit(OpCodes.Ldarg_1);
            il.Emit(OpCodes.Ldstr, property.Name);
            il.Emit(OpCodes.Call, call);
            il.Emit(OpCodes.Pop);
            il.Emit(OpCodes.Ret);
        }
    }
}
