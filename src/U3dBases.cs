// UISaoDangClass.cs imports these two namespaces and uses nothing from them.
namespace com.u3d.bases.debug
{
}

namespace com.u3d.bases.consts
{
}
