// The client's tests share the UnityEngine stand-in's one player loop and scene, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
