internal partial class Module1 {
    /// <summary>
    /// Runs rename work in rounds for as long as the int at offset 8 of renameList stays above
    /// zero. Each round calls kfy, then lvp with 0 and -1, then kgg, in that order. The loop
    /// depends on those calls lowering that count, because nothing else in the method changes it.
    /// Always returns 0.
    /// </summary>
    internal static unsafe int ProcessRenameList(CRenameThread* thread, CStringArray* renameList) {
        // The status object from ggg goes to ggh once before the loop and to ggi once after it, so
        // that pair brackets every round.
        CAllSyncStatus* status = ggg();
        ggh(status);
        // The count is re-read at the top of each round, so a list whose count is already 0 skips
        // the body and goes straight to ggi.
        while (*(int*)((nint)renameList + 8) > 0) {
            kfy(thread, renameList);
            lvp(renameList, 0, -1);
            kgg(thread, renameList);
        }
        ggi(status);
        return 0;
    }

    /// <summary>
    /// Builds an 8-byte record holding the int 4 at offset 0 and, at offset 4, a pointer to a
    /// wide-character copy of the query text. It then hands the record to gsl along with the queue
    /// returned by hsz. The record is not freed here. Always returns 0.
    /// </summary>
    internal static unsafe int QueueQueryRecord(CRenameThread* thread, ATL.hf* query) {
        // This calls the single-argument @new, not the placement overloads in this class that only
        // return their place argument.
        _IdrRecordEx* record = (_IdrRecordEx*)@new(8u);
        *(int*)record = 4;
        // The buffer is sized for the text length plus 3 characters at two bytes each. A
        // 10-character query gives 13 characters, which is 26 bytes.
        uint charCount = (uint)(lvx((ATL.iv*)query) + 3);
        uint byteCount;
        // Doubling a count above 2147483647 would wrap past 32 bits, so such counts saturate to
        // uint.MaxValue instead of giving a small byte count.
        if (charCount <= 2147483647u) {
            byteCount = charCount << 1;
        } else {
            byteCount = uint.MaxValue;
        }
        *(int*)((nint)record + 4) = (int)lxb(byteCount);
        // Copies length + 1 characters, which is the text plus one terminating null. The last two
        // characters of the buffer are not written by this copy.
        uint copyCount = (uint)(lvx((ATL.iv*)query) + 1);
        char* source = lvw((ATL.iv*)query);
        // The destination is read back from offset 4 of the record, so lxb's result has to be
        // stored there first.
        wcsncpy((char*)(*(int*)((nint)record + 4)), source, copyCount);
        gsl((CBaseQueue*)hsz(), record);
        return 0;
    }

    internal static unsafe void delete(void* pointer, void* place, ez.__clr_placement_new_t tag) {
    }

    /// <summary>
    /// Placement new: no memory is obtained, size is ignored, and the caller's place pointer is
    /// returned unchanged.
    /// </summary>
    internal static unsafe void* @new(uint size, void* place, ez.__clr_placement_new_t tag) {
        return place;
    }

    /// <summary>
    /// The set and its tree share one address, so the set is torn down by passing that address to
    /// TidyTree.
    /// </summary>
    internal static unsafe void DestroyIntSet(std.agr* set) {
        TidyTree((std.agv*)set);
    }

    /// <summary>
    /// Ignores controller and returns true when at least one process named idevsutil is running.
    /// GetProcessesByName takes a fresh snapshot on each call, so the answer can change between
    /// calls.
    /// </summary>
    internal static unsafe bool IsMultipleDevice(CRestoreController* controller) {
        return System.Diagnostics.Process.GetProcessesByName("idevsutil").Length > 0;
    }

    /// <summary>
    /// IsFirstFlagSet, IsSecondFlagSet and IsThirdFlagSet read three adjacent bytes at offsets 28,
    /// 29 and 30. Any nonzero byte counts as set, not only 1.
    /// </summary>
    internal static unsafe bool IsThirdFlagSet(CRestoreController* controller) {
        return *(byte*)((nint)controller + 30) != 0;
    }

    internal static unsafe bool IsSecondFlagSet(CRestoreController* controller) {
        return *(byte*)((nint)controller + 29) != 0;
    }

    internal static unsafe bool IsFirstFlagSet(CRestoreController* controller) {
        return *(byte*)((nint)controller + 28) != 0;
    }

    /// <summary>
    /// Reads the int at offset 92 with no range check, so zero or a negative value comes back as
    /// stored.
    /// </summary>
    internal static unsafe int GetIntervalValue(CRestoreController* controller) {
        return *(int*)((nint)controller + 92);
    }

    /// <summary>
    /// ConstructDuration, ConstructSeconds and the zero constructors further down each fill one
    /// 64-bit count and return the same pointer.
    /// </summary>
    internal static unsafe std.chrono.hz* ConstructDuration(std.chrono.hz* duration, long* value) {
        *(long*)duration = *value;
        return duration;
    }

    /// <summary>
    /// Integer division truncates toward zero, so any remainder below 10,000,000 is dropped. A
    /// count of 25,000,000 yields 2, and -5,000,000 yields 0.
    /// </summary>
    internal static unsafe std.chrono.ia* DurationToSeconds(std.chrono.ia* seconds, std.chrono.hz* duration) {
        *(long*)seconds = *(long*)duration / 10000000L;
        return seconds;
    }

    internal static unsafe std.chrono.ia* ConstructSeconds(std.chrono.ia* seconds, long* value) {
        *(long*)seconds = *value;
        return seconds;
    }

    /// <summary>
    /// Iterators here hold one node pointer, and a node's value starts 16 bytes in, after pointer
    /// slots at 0, 4 and 8 and flag bytes at 12 and 13. DereferenceIterator computes the same
    /// address.
    /// </summary>
    internal static unsafe std.agt* GetIteratorValue(std.ags* iterator) {
        return (std.agt*)(*(int*)iterator + 16);
    }

    /// <summary>
    /// Two iterators differ exactly when their node pointers differ. No check is made that they
    /// belong to the same tree.
    /// </summary>
    internal static unsafe bool IteratorsDiffer(std.agu* left, std.agu* right) {
        return *(int*)left != *(int*)right;
    }

    internal static unsafe std.ags* FindKey(std.agv* tree, std.ags* result, int* key) {
        *(int*)result = (int)kiu(tree, key);
        return result;
    }

    /// <summary>
    /// The end iterator is the head node itself, taken from offset 0 of the tree. Every walk stops
    /// on the flag byte at offset 13 that BuyHeadNode sets to 1.
    /// </summary>
    internal static unsafe std.ags* GetEndIterator(std.agv* tree, std.ags* result) {
        *(int*)result = *(int*)tree;
        return result;
    }

    /// <summary>
    /// The same tree address is passed as both the values argument and the allocator argument of
    /// kiv. The accessors below treat both views as the tree's own address.
    /// </summary>
    internal static unsafe void TidyTree(std.agv* tree) {
        kiv((std.agx*)tree, (std.agy*)tree);
    }

    /// <summary>
    /// Zeroes the head pointer and the element count at offsets 0 and 4, then AllocateHead installs
    /// a fresh sentinel. A new set therefore starts with count 0 and a head that links only to
    /// itself.
    /// </summary>
    internal static unsafe std.agr* ConstructIntSet(std.agr* set) {
        *(int*)set = 0;
        *(int*)((nint)set + 4) = 0;
        AllocateHead((std.agv*)set);
        return set;
    }

    internal static unsafe long GetSecondsCount(std.chrono.ia* seconds) {
        return *(long*)seconds;
    }

    internal static unsafe std.ags* ConstructIterator(std.ags* iterator, std.agw* node, std.agx* values) {
        *(int*)iterator = (int)node;
        return iterator;
    }

    internal static unsafe std.agu* ConstructConstIterator(std.agu* iterator, std.agw* node, std.agx* values) {
        *(int*)iterator = (int)node;
        return iterator;
    }

    /// <summary>
    /// Plain 64-bit subtraction of the two counts with no range check. For example, 30 minus 45
    /// gives -15.
    /// </summary>
    internal static unsafe std.chrono.hz* SubtractDurations(std.chrono.hz* result, std.chrono.hz* left, std.chrono.hz* right) {
        *(long*)result = *(long*)left - *(long*)right;
        return result;
    }

    /// <summary>
    /// This and the other Forward, Move, AddressOf and Unfancy helpers return their argument
    /// unchanged. Nothing is copied.
    /// </summary>
    internal static unsafe std.agt* ForwardValue(std.agt* value) {
        return value;
    }

    internal static unsafe std.ago* ConstructUncheckedIterator(std.ago* iterator, std.agw* node, std.agx* values) {
        *(int*)iterator = (int)node;
        return iterator;
    }

    internal static unsafe std.agt* DereferenceIterator(std.ags* iterator) {
        return (std.agt*)(*(int*)iterator + 16);
    }

    internal static unsafe bool IteratorsEqual(std.agu* left, std.agu* right) {
        return *(int*)left == *(int*)right;
    }

    /// <summary>
    /// GetTreeValues, GetTreeAllocator and GetComparator all return the tree address cast to
    /// another type. No separate storage exists for the values, allocator or comparator.
    /// </summary>
    internal static unsafe std.agx* GetTreeValues(std.agv* tree) {
        return (std.agx*)tree;
    }

    internal static unsafe std.agy* GetTreeAllocator(std.agv* tree) {
        return (std.agy*)tree;
    }

    /// <summary>
    /// The comparator argument is never read. Key order comes from plain int comparison, as in
    /// CompareKeys.
    /// </summary>
    internal static unsafe std.agv* ConstructTree(std.agv* tree, std.ahb* comparator) {
        *(int*)tree = 0;
        *(int*)((nint)tree + 4) = 0;
        AllocateHead(tree);
        return tree;
    }

    internal static unsafe long GetDurationCount(std.chrono.hz* duration) {
        return *(long*)duration;
    }

    /// <summary>
    /// The stored value is the int key itself, so a value pointer doubles as a key pointer.
    /// </summary>
    internal static unsafe int* GetKeyPointer(std.agt* value) {
        return (int*)value;
    }

    /// <summary>
    /// Copies two node pointers into an 8-byte pair: first at offset 0, second at offset 4.
    /// </summary>
    internal static unsafe std.agm* ConstructNodePair(std.agm* pair, std.agw** first, std.agw** second) {
        *(int*)pair = *(int*)first;
        *(int*)((nint)pair + 4) = *(int*)second;
        return pair;
    }

    /// <summary>
    /// True only when bound is a real node and *key is not less than the node's key at offset 16. A
    /// real node has 0 in its byte at offset 13. For a node holding 5, key 5 and key 9 give true
    /// and key 3 gives false. The head always gives false.
    /// </summary>
    internal static unsafe bool MatchesBound(std.agv* tree, std.agw* bound, int* key) {
        return *(sbyte*)((nint)bound + 13) == 0 && !(*key < *(int*)((nint)bound + 16));
    }

    /// <summary>
    /// Frees every node below root by recursing into the child at offset 8 and looping down the
    /// child at offset 0, so only one side deepens the recursion. Each branch ends at a node whose
    /// byte at offset 13 is nonzero, which is the head sentinel. The head itself is never freed
    /// here.
    /// </summary>
    internal static unsafe void EraseSubtree(std.agx* values, std.agy* allocator, std.agw* root) {
        while (*(sbyte*)((nint)root + 13) == 0) {
            EraseSubtree(values, allocator, (std.agw*)(*(int*)((nint)root + 8)));
            std.agw* node = root;
            // The next pointer is read before the node is deleted. Reading it afterward would
            // touch released memory.
            root = (std.agw*)(*(int*)root);
            // Int-tree nodes are always released as 32-byte blocks, matching the size
            // AllocateNodes requests.
            delete((void*)node, 32u);
        }
    }

    internal static unsafe void FreeNode(std.agy* allocator, std.agw* node) {
        delete((void*)node, 32u);
    }

    /// <summary>
    /// Packs a node pointer and an inserted flag into 8 bytes. Only the single byte at offset 4 is
    /// written, so the other three bytes of that word keep their previous contents.
    /// </summary>
    internal static unsafe std.agz* ConstructInsertResult(std.agz* result, std.agw** node, bool* inserted) {
        *(int*)result = *(int*)node;
        *(byte*)((nint)result + 4) = *(byte*)inserted;
        return result;
    }

    internal static unsafe int* ForwardKey(int* key) {
        return key;
    }

    /// <summary>
    /// Stores the address of the key, not its value. The tuple is usable only while the caller's
    /// int lives, and GetTupleKey reads that address back.
    /// </summary>
    internal static unsafe std.ahe* ConstructKeyTuple(std.ahe* tuple, int* key) {
        *(int*)tuple = (int)key;
        return tuple;
    }

    internal static unsafe std.afw* AsTuple(std.afw* tuple) {
        return tuple;
    }

    internal static unsafe std.agz* ConstructEmplaceResult(std.agz* result, std.agw** node, bool* inserted) {
        *(int*)result = *(int*)node;
        *(byte*)((nint)result + 4) = *(byte*)inserted;
        return result;
    }

    internal static unsafe std.agt* AddressOfValue(std.agt* value) {
        return value;
    }

    internal static unsafe std.agx* ForwardTreeValues(std.agx* values) {
        return values;
    }

    internal static unsafe std.ago* ForwardIterator(std.ago* iterator) {
        return iterator;
    }

    /// <summary>
    /// Zeroes both words of the pair. The comparator and args are not read.
    /// </summary>
    internal static unsafe std.ahg* ConstructComparePair(std.ahg* pair, std._One_then_variadic_args_t tag, std.ahb* comparator, std._Zero_then_variadic_args_t* args) {
        *(int*)pair = 0;
        *(int*)((nint)pair + 4) = 0;
        return pair;
    }

    /// <summary>
    /// Hands the held node to the caller and clears the holder's slot. A later FreeHeldNode on the
    /// same holder then frees nothing.
    /// </summary>
    internal static unsafe std.agw* ReleaseNode(std.ahh* holder) {
        int node = *(int*)((nint)holder + 4);
        *(int*)((nint)holder + 4) = 0;
        return (std.agw*)node;
    }

    /// <summary>
    /// DestroyNodeHolder and DestroyNodeHandle both end in FreeHeldNode, which frees the node only
    /// if it was not released first.
    /// </summary>
    internal static unsafe void DestroyNodeHolder(std.ahf* holder) {
        FreeHeldNode((std.ahh*)holder);
    }

    internal static unsafe std.agy* GetPairFirst(std.ahi* pair) {
        return (std.agy*)pair;
    }

    internal static unsafe std.agt* DereferenceConstIterator(std.agu* iterator) {
        return (std.agt*)(*(int*)iterator + 16);
    }

    internal static unsafe std.agx* GetTreeValuesConst(std.agv* tree) {
        return (std.agx*)tree;
    }

    internal static unsafe std.ahb* GetComparator(std.agv* tree) {
        return (std.ahb*)tree;
    }

    /// <summary>
    /// Overwrites offset 0 with a freshly built sentinel. ConstructTree and ConstructIntSet call it
    /// right after zeroing that slot.
    /// </summary>
    internal static unsafe void AllocateHead(std.agv* tree) {
        *(int*)tree = (int)BuyHeadNode((std.agy*)tree);
    }

    /// <summary>
    /// Calls kml when the count at offset 4 already equals GetMaxSize (134217727). The check
    /// therefore has to run before the count is raised for a new node.
    /// </summary>
    internal static unsafe void CheckGrowByOne(std.agv* tree) {
        uint size = (uint)(*(int*)((nint)tree + 4));
        if (GetMaxSize(tree) == size) {
            kml();
        }
    }

    /// <summary>
    /// The comparator is not read. Ordering is signed int less-than, so -1 sorts before 0.
    /// </summary>
    internal static unsafe bool CompareKeys(std.ahb* comparator, int* left, int* right) {
        return *left < *right;
    }

    internal static unsafe void DestroyNodeHandle(std.ahj* handle) {
        FreeHeldNode((std.ahh*)handle);
    }

    /// <summary>
    /// Zeroes both words; the tag only selects this overload.
    /// </summary>
    internal static unsafe std.ahi* ConstructAllocatorPair(std.ahi* pair, std._Zero_then_variadic_args_t tag) {
        *(int*)pair = 0;
        *(int*)((nint)pair + 4) = 0;
        return pair;
    }

    internal static unsafe std.agw** ForwardNodePointer(std.agw** pointer) {
        return pointer;
    }

    /// <summary>
    /// Writes the new pointer into target and returns the pointer that was there before.
    /// </summary>
    internal static unsafe std.agw* ExchangeNodePointer(std.agw** target, std.agw** newValue) {
        int old = *(int*)target;
        *(int*)target = *(int*)newValue;
        return (std.agw*)old;
    }

    internal static unsafe void DeallocateNode(std.agy* allocator, std.agw* node) {
        delete((void*)node, 32u);
    }

    /// <summary>
    /// Empty: a plain node pointer has nothing to release.
    /// </summary>
    internal static unsafe void DestroyNodePointer(std.agw** pointer) {
    }

    internal static unsafe std.agw** MoveNodePointer(std.agw** pointer) {
        return pointer;
    }

    /// <summary>
    /// Same layout as ConstructKeyTuple: the key's address goes into the first word.
    /// </summary>
    internal static unsafe std.ahe* InitializeKeyTuple(std.ahe* tuple, int* key) {
        *(int*)tuple = (int)key;
        return tuple;
    }

    internal static unsafe std.piecewise_construct_t* ForwardPiecewise(std.piecewise_construct_t* tag) {
        return tag;
    }

    internal static unsafe std.ahe* ForwardKeyTuple(std.ahe* tuple) {
        return tuple;
    }

    internal static unsafe std.afw* ForwardTuple(std.afw* tuple) {
        return tuple;
    }

    internal static unsafe void ConstructNodePointer(std.agw** target, std.agw** source) {
        *(int*)target = *(int*)source;
    }

    internal static unsafe std.agw** AddressOfNodePointer(std.agw** pointer) {
        return pointer;
    }

    internal static unsafe void VerifyRange(std.ago* first, std.ago* last) {
    }

    internal static unsafe std.ahb* ForwardComparator(std.ahb* comparator) {
        return comparator;
    }

    /// <summary>
    /// Same as ExchangeNodePointer, except the replacement is read through a void** slot.
    /// </summary>
    internal static unsafe std.agw* ExchangeNodeWithNull(std.agw** target, void** newValue) {
        int old = *(int*)target;
        *(int*)target = *(int*)newValue;
        return (std.agw*)old;
    }

    /// <summary>
    /// Int values need no destruction, so this body is empty.
    /// </summary>
    internal static unsafe void DestroyValue(std.agy* allocator, std.agt* value) {
    }

    internal static unsafe std.agx* AddressOfTreeValues(std.agx* values) {
        return values;
    }

    /// <summary>
    /// Builds the sentinel head: all three pointer slots point back to the head, and both flag
    /// bytes at offsets 12 and 13 are set to 1. EraseSubtree and MatchesBound use the byte at 13 to
    /// recognise the head. An empty tree is just this head linked to itself.
    /// </summary>
    internal static unsafe std.agw* BuyHeadNode(std.agy* allocator) {
        std.agw* head = AllocateNodes(allocator, 1u);
        *(int*)head = (int)head;
        *(int*)((nint)head + 4) = (int)head;
        *(int*)((nint)head + 8) = (int)head;
        *(sbyte*)((nint)head + 12) = 1;
        *(sbyte*)((nint)head + 13) = 1;
        return head;
    }

    /// <summary>
    /// Frees the held 32-byte node only when the slot at offset 4 is nonzero. After ReleaseNode, or
    /// before any allocation, the slot is zero and nothing happens.
    /// </summary>
    internal static unsafe void FreeHeldNode(std.ahh* holder) {
        uint node = (uint)(*(int*)((nint)holder + 4));
        if (node != 0u) {
            delete((void*)node, 32u);
        }
    }

    internal static unsafe std.ahb* GetComparatorFromPair(std.ahg* pair) {
        return (std.ahb*)pair;
    }

    internal static unsafe bool UncheckedIteratorsDiffer(std.ago* left, std.ago* right) {
        return *(int*)left != *(int*)right;
    }

    internal static unsafe bool UncheckedIteratorsEqual(std.ago* left, std.ago* right) {
        return *(int*)left == *(int*)right;
    }

    /// <summary>
    /// Frees every element starting from the root kept at offset 4 of the head. It then points all
    /// three head slots back at the head and sets the tree's count to 0. The head survives, so the
    /// tree can be reused without AllocateHead.
    /// </summary>
    internal static unsafe void ClearTree(std.agv* tree) {
        std.agw* head = (std.agw*)(*(int*)tree);
        EraseSubtree((std.agx*)tree, (std.agy*)tree, (std.agw*)(*(int*)((nint)head + 4)));
        *(int*)((nint)head + 4) = (int)head;
        *(int*)head = (int)head;
        *(int*)((nint)head + 8) = (int)head;
        *(int*)((nint)tree + 4) = 0;
    }

    /// <summary>
    /// 134217727 is the largest node count whose size at 32 bytes per node fits in 32 bits:
    /// 134217727 × 32 = 4294967264.
    /// </summary>
    internal static unsafe uint GetMaxSize(std.agv* tree) {
        return 134217727u;
    }

    internal static unsafe std.ahl* ConstructInsertIterator(std.ahl* iterator, std.agw* node, std.agx* values) {
        *(int*)iterator = (int)node;
        return iterator;
    }

    internal static unsafe std.ahe* ConstructKeyTupleExact(std.ahe* tuple, std._Exact_args_t tag, int* key) {
        *(int*)tuple = (int)key;
        return tuple;
    }

    internal static unsafe std.agw** UnfancyNodePointer(std.agw** pointer) {
        return pointer;
    }

    internal static unsafe void CopyNodePointer(std.agw** target, std.agw** source) {
        *(int*)target = *(int*)source;
    }

    /// <summary>
    /// Clears the slot before allocating so the holder never keeps a stale pointer. It then stores
    /// one node from the allocator saved at offset 0 by ConstructNodeHolder.
    /// </summary>
    internal static unsafe void AllocateHeldNode(std.ahh* holder) {
        *(int*)((nint)holder + 4) = 0;
        std.agy* allocator = (std.agy*)(*(int*)holder);
        *(int*)((nint)holder + 4) = (int)AllocateNodes(allocator, 1u);
    }

    internal static unsafe std.ahh* ConstructNodeHolder(std.ahh* holder, std.agy* allocator) {
        *(int*)holder = (int)allocator;
        *(int*)((nint)holder + 4) = 0;
        return holder;
    }

    internal static unsafe void OrphanNode(std.agx* values, std.agw* node) {
    }

    /// <summary>
    /// Zeroes head and count but, unlike ConstructTree, allocates no head.
    /// </summary>
    internal static unsafe std.agx* ConstructTreeValues(std.agx* values) {
        *(int*)values = 0;
        *(int*)((nint)values + 4) = 0;
        return values;
    }

    internal static unsafe uint GetAllocatorMaxSize(std.agy* allocator) {
        return 134217727u;
    }

    internal static unsafe std.agw* AllocateNodes(std.agy* allocator, uint count) {
        if (count > 134217727u) {
            gip();
        }
        uint byteCount = count * 32u;
        void* block;
        if (byteCount == 0u) {
            block = null;
        } else if (byteCount >= 4096u) {
            block = giq(byteCount);
        } else {
            block = @new(byteCount);
        }
        return (std.agw*)block;
    }

    internal static unsafe std.agy* ForwardAllocator(std.agy* allocator) {
        return allocator;
    }

    internal static unsafe std.agy* GetTreeAllocatorConst(std.agv* tree) {
        return (std.agy*)tree;
    }

    internal static unsafe std.ahm* ConstructKeyReference(std.ahm* reference, int* key) {
        *(int*)reference = (int)key;
        return reference;
    }

    internal static unsafe int* GetTupleKey(std.ahe* tuple) {
        return (int*)(*(int*)tuple);
    }

    internal static unsafe std.chrono.ip* ConstructZeroTimePoint(std.chrono.ip* timePoint) {
        *(long*)timePoint = 0L;
        return timePoint;
    }

    /// <summary>
    /// Same limit and arithmetic as AllocateNodes, without allocating. GetNodeBytes(3) returns 96.
    /// </summary>
    internal static uint GetNodeBytes(uint count) {
        if (count > 134217727u) {
            gip();
        }
        return count * 32u;
    }

    internal static unsafe std.agy* GetPairFirstConst(std.ahi* pair) {
        return (std.agy*)pair;
    }

    internal static unsafe std.ahe* MoveKeyTuple(std.ahe* tuple) {
        return tuple;
    }

    internal static unsafe std.chrono.hz* ConstructZeroDuration(std.chrono.hz* duration) {
        *(long*)duration = 0L;
        return duration;
    }

    /// <summary>
    /// Swaps through a temporary. If both pointers refer to the same byte, the value is unchanged.
    /// </summary>
    internal static unsafe void SwapBytes(sbyte* left, sbyte* right) {
        sbyte temp = *left;
        *left = *right;
        *right = temp;
    }

    internal static unsafe void delete(void* pointer, void* place, aj.__clr_placement_new_t tag) {
    }

    internal static unsafe void* @new(uint size, void* place, aj.__clr_placement_new_t tag) {
        return place;
    }

    /// <summary>
    /// Any nonzero byte at offset 96 counts as set.
    /// </summary>
    internal static unsafe bool IsProgressFlagSet(CProgessInfo* progress) {
        return *(byte*)((nint)progress + 96) != 0;
    }

    /// <summary>
    /// The two progress values are the 64-bit fields at offsets 24 and 32.
    /// </summary>
    internal static unsafe long GetFirstProgressValue(CProgessInfo* progress) {
        return *(long*)((nint)progress + 24);
    }

    internal static unsafe long GetSecondProgressValue(CProgessInfo* progress) {
        return *(long*)((nint)progress + 32);
    }

    /// <summary>
    /// The int at offset 68 is reinterpreted as unsigned, so a stored -1 comes back as 4294967295.
    /// </summary>
    internal static unsafe uint GetControllerValue(CRestoreController* controller) {
        return (uint)(*(int*)((nint)controller + 68));
    }

    /// <summary>
    /// Returns its argument, and ReleaseRestoreThread does nothing, so pairing them leaves the
    /// thread untouched.
    /// </summary>
    internal static unsafe CRestoreThread* GetRestoreThread(CRestoreThread* thread) {
        return thread;
    }

    internal static unsafe void ReleaseRestoreThread(CRestoreThread* thread) {
    }

    internal static unsafe void delete(void* pointer, void* place, dm.__clr_placement_new_t tag) {
    }

    internal static unsafe void* @new(uint size, void* place, dm.__clr_placement_new_t tag) {
        return place;
    }

    /// <summary>
    /// The string set shares its address with its tree, so it is torn down through TidyStringTree.
    /// </summary>
    internal static unsafe void DestroyStringSet(std.aho* set) {
        TidyStringTree((std.ahp*)set);
    }

    /// <summary>
    /// Returns its argument, and ReleaseSelectiveSyncManager does nothing.
    /// </summary>
    internal static unsafe CSelectiveSyncManager* GetSelectiveSyncManager(CSelectiveSyncManager* manager) {
        return manager;
    }

    internal static unsafe void ReleaseSelectiveSyncManager(CSelectiveSyncManager* manager) {
    }

    /// <summary>
    /// Elements are 4 bytes each, so the count is (end at offset 4 − begin at offset 0) shifted
    /// right by 2. Begin 0x1000 and end 0x100C give 3. Subtraction binds tighter than &gt;&gt;.
    /// </summary>
    internal static unsafe uint GetStringCount(std.ym* list) {
        return (uint)(*(int*)((nint)list + 4) - *(int*)list >> 2);
    }

    /// <summary>
    /// Destroys each element in [begin, end) with lvl, stepping 4 bytes, then moves end back to
    /// begin. Capacity at offset 8 is untouched, so the storage stays allocated. An empty list
    /// skips both steps.
    /// </summary>
    internal static unsafe void ClearStrings(std.ym* list) {
        ATL.hf* first = (ATL.hf*)(*(int*)list);
        ATL.hf* last = (ATL.hf*)(*(int*)((nint)list + 4));
        if (first != last) {
            for (ATL.hf* current = first; current != last; current = (ATL.hf*)((nint)current + 4)) {
                lvl(current);
            }
            *(int*)((nint)list + 4) = *(int*)list;
        }
    }

    internal static unsafe void AddString(std.ym* list, ATL.hf* value) {
        EmplaceBackString(list, value);
    }

    internal static unsafe bool StringIteratorsDiffer(std.ahr* left, std.ahr* right) {
        return *(int*)left != *(int*)right;
    }

    /// <summary>
    /// Advances through kop on the same address viewed as a const iterator, then returns the
    /// iterator.
    /// </summary>
    internal static unsafe std.ahr* AdvanceStringIterator(std.ahr* iterator) {
        kop((std.ahw*)iterator);
        return iterator;
    }

    /// <summary>
    /// The string sits 16 bytes into the node, as values do in the int tree.
    /// </summary>
    internal static unsafe ATL.hf* GetStringAt(std.ahr* iterator) {
        return (ATL.hf*)(*(int*)iterator + 16);
    }

    /// <summary>
    /// Does ClearTree's job for string trees but walks the root's offset-0 chain itself. Each node
    /// goes through FreeStringNode, so its string is destroyed before its memory is freed.
    /// Afterward the head links only to itself and the count is 0.
    /// </summary>
    internal static unsafe void ClearStringTree(std.ahp* tree) {
        std.ahs* head = (std.ahs*)(*(int*)tree);
        std.ahs* node = (std.ahs*)(*(int*)((nint)head + 4));
        while (*(sbyte*)((nint)node + 13) == 0) {
            EraseStringSubtree((std.aht*)tree, (std.ahv*)tree, (std.ahs*)(*(int*)((nint)node + 8)));
            std.ahs* erased = node;
            node = (std.ahs*)(*(int*)node);
            FreeStringNode((std.ahv*)tree, erased);
        }
        *(int*)((nint)head + 4) = (int)head;
        *(int*)head = (int)head;
        *(int*)((nint)head + 8) = (int)head;
        *(int*)((nint)tree + 4) = 0;
    }

    /// <summary>
    /// Reads the count at offset 4. ConstructStringTree and ClearStringTree set it to 0.
    /// </summary>
    internal static unsafe uint GetStringTreeSize(std.ahp* tree) {
        return (uint)(*(int*)((nint)tree + 4));
    }

    internal static unsafe std.ahr* GetStringTreeEnd(std.ahp* tree, std.ahr* result) {
        *(int*)result = *(int*)tree;
        return result;
    }

    internal static unsafe void TidyStringTree(std.ahp* tree) {
        koo((std.aht*)tree, (std.ahv*)tree);
    }

    /// <summary>
    /// Same steps as ConstructIntSet: zero the head and count, then attach a new sentinel.
    /// </summary>
    internal static unsafe std.aho* ConstructStringSet(std.aho* set) {
        *(int*)set = 0;
        *(int*)((nint)set + 4) = 0;
        AllocateStringHead((std.ahp*)set);
        return set;
    }

    internal static unsafe std.ahr* ConstructStringIterator(std.ahr* iterator, std.ahs* node, std.aht* values) {
        *(int*)iterator = (int)node;
        return iterator;
    }

    /// <summary>
    /// If end (offset 4) has not reached the capacity limit at offset 8, the string is built in
    /// place. Otherwise kpe receives the list, the current end and the value.
    /// </summary>
    internal static unsafe ATL.hf* EmplaceBackString(std.ym* list, ATL.hf* value) {
        int last = *(int*)((nint)list + 4);
        if (last != *(int*)((nint)list + 8)) {
            return AppendStringInPlace(list, value);
        }
        return kpe(list, last, value);
    }

    /// <summary>
    /// Mirrors EraseSubtree for 20-byte string nodes, using FreeStringNode so each string is
    /// destroyed before its node is freed.
    /// </summary>
    internal static unsafe void EraseStringSubtree(std.aht* values, std.ahv* allocator, std.ahs* root) {
        while (*(sbyte*)((nint)root + 13) == 0) {
            EraseStringSubtree(values, allocator, (std.ahs*)(*(int*)((nint)root + 8)));
            std.ahs* node = root;
            root = (std.ahs*)(*(int*)root);
            FreeStringNode(allocator, node);
        }
    }

    internal static unsafe std.ahw* ConstructStringConstIterator(std.ahw* iterator, std.ahs* node, std.aht* values) {
        *(int*)iterator = (int)node;
        return iterator;
    }

    internal static unsafe bool StringIteratorsEqual(std.ahr* left, std.ahr* right) {
        return *(int*)left == *(int*)right;
    }

    internal static unsafe void OrphanStringNode(std.aht* values, std.ahs* node) {
    }

    internal static unsafe std.aht* GetStringTreeValues(std.ahp* tree) {
        return (std.aht*)tree;
    }

    internal static unsafe std.aht* GetStringTreeValuesConst(std.ahp* tree) {
        return (std.aht*)tree;
    }

    internal static unsafe std.ahv* GetStringTreeAllocator(std.ahp* tree) {
        return (std.ahv*)tree;
    }

    internal static unsafe std.ahp* ConstructStringTree(std.ahp* tree, std.ahx* comparator) {
        *(int*)tree = 0;
        *(int*)((nint)tree + 4) = 0;
        AllocateStringHead(tree);
        return tree;
    }

    /// <summary>
    /// True only for a real node whose string is not greater than key by lwc's ordering. A node
    /// holding "b" matches key "b" and key "c" but not "a". The head never matches.
    /// </summary>
    internal static unsafe bool MatchesStringBound(std.ahp* tree, std.ahs* bound, ATL.hf* key) {
        return *(sbyte*)((nint)bound + 13) == 0 && !(lwc(key, lvw((ATL.iv*)((nint)bound + 16))) < 0);
    }

    internal static unsafe std.ahu* ConstructStringInsertResult(std.ahu* result, std.ahs** node, bool* inserted) {
        *(int*)result = *(int*)node;
        *(byte*)((nint)result + 4) = *(byte*)inserted;
        return result;
    }

    internal static unsafe std.ahu* ConstructStringEmplaceResult(std.ahu* result, std.ahs** node, bool* inserted) {
        *(int*)result = *(int*)node;
        *(byte*)((nint)result + 4) = *(byte*)inserted;
        return result;
    }

    internal static unsafe std.ahr* ForwardStringIterator(std.ahr* iterator) {
        return iterator;
    }

    internal static unsafe bool* ForwardBool(bool* value) {
        return value;
    }

    /// <summary>
    /// Builds a copy of value in the slot at end using lvg, then advances end by one 4-byte
    /// element. It returns the old end, which is the new string's address. End has to be below
    /// capacity, as EmplaceBackString checks.
    /// </summary>
    internal static unsafe ATL.hf* AppendStringInPlace(std.ym* list, ATL.hf* value) {
        lvg((ATL.hf*)(*(int*)((nint)list + 4)), value);
        int last = *(int*)((nint)list + 4);
        *(int*)((nint)list + 4) = last + 4;
        return (ATL.hf*)last;
    }

    internal static unsafe std.ahs* ExchangeStringNode(std.ahs** target, std.ahs** newValue) {
        int old = *(int*)target;
        *(int*)target = *(int*)newValue;
        return (std.ahs*)old;
    }

    /// <summary>
    /// Destroys the string at offset 16 before freeing the 20-byte node. DeallocateStringNode below
    /// frees the memory only, leaving any string in it undestroyed.
    /// </summary>
    internal static unsafe void FreeStringNode(std.ahv* allocator, std.ahs* node) {
        lvl((ATL.hf*)((nint)node + 16));
        delete((void*)node, 20u);
    }

    internal static unsafe void DeallocateStringNode(std.ahv* allocator, std.ahs* node) {
        delete((void*)node, 20u);
    }

    internal static unsafe std.aht* ForwardStringTreeValues(std.aht* values) {
        return values;
    }

    internal static unsafe std.aht* AddressOfStringTreeValues(std.aht* values) {
        return values;
    }

    internal static unsafe std.aia* ConstructStringComparePair(std.aia* pair, std._One_then_variadic_args_t tag, std.ahx* comparator, std._Zero_then_variadic_args_t* args) {
        *(int*)pair = 0;
        *(int*)((nint)pair + 4) = 0;
        return pair;
    }

    internal static unsafe std.ahs* ReleaseStringNode(std.aib* holder) {
        int node = *(int*)((nint)holder + 4);
        *(int*)((nint)holder + 4) = 0;
        return (std.ahs*)node;
    }

    internal static unsafe ATL.hf* ForwardString(ATL.hf* value) {
        return value;
    }

    internal static unsafe std.ahv* GetStringPairAllocator(std.aid* pair) {
        return (std.ahv*)pair;
    }

    internal static unsafe void AllocateStringHead(std.ahp* tree) {
        *(int*)tree = (int)BuyStringHeadNode((std.ahv*)tree);
    }

    /// <summary>
    /// Same check as CheckGrowByOne, against the string limit 214748364.
    /// </summary>
    internal static unsafe void CheckStringGrowByOne(std.ahp* tree) {
        uint size = (uint)(*(int*)((nint)tree + 4));
        if (GetStringTreeMaxSize(tree) == size) {
            kml();
        }
    }

    internal static unsafe void DestroyStringNodeHandle(std.aie* handle) {
        FreeHeldStringNode((std.aib*)handle);
    }

    internal static unsafe std.aid* ConstructStringAllocatorPair(std.aid* pair, std._Zero_then_variadic_args_t tag) {
        *(int*)pair = 0;
        *(int*)((nint)pair + 4) = 0;
        return pair;
    }

    internal static unsafe std.ahs** ForwardStringNodePointer(std.ahs** pointer) {
        return pointer;
    }

    internal static unsafe ATL.hf* AddressOfString(ATL.hf* value) {
        return value;
    }

    /// <summary>
    /// Builds the copy at target with lvg. The allocator is not read.
    /// </summary>
    internal static unsafe void ConstructStringCopy(std.ahv* allocator, ATL.hf* target, ATL.hf* source) {
        lvg(target, source);
    }

    internal static unsafe void ConstructStringNodePointer(std.ahs** target, std.ahs** source) {
        *(int*)target = *(int*)source;
    }

    internal static unsafe std.ahs** MoveStringNodePointer(std.ahs** pointer) {
        return pointer;
    }

    internal static unsafe void DestroyString(std.ahv* allocator, ATL.hf* value) {
        lvl(value);
    }

    internal static unsafe void DestroyStringNodePointer(std.ahs** pointer) {
    }

    internal static unsafe std.ahx* ForwardStringComparator(std.ahx* comparator) {
        return comparator;
    }

    internal static unsafe std.ahs* ExchangeStringNodeWithNull(std.ahs** target, void** newValue) {
        int old = *(int*)target;
        *(int*)target = *(int*)newValue;
        return (std.ahs*)old;
    }

    /// <summary>
    /// Same sentinel layout as BuyHeadNode, in a 20-byte node whose string slot at offset 16 is
    /// never built. ClearStringTree resets the head without passing it to FreeStringNode.
    /// </summary>
    internal static unsafe std.ahs* BuyStringHeadNode(std.ahv* allocator) {
        std.ahs* head = AllocateStringNodes(allocator, 1u);
        *(int*)head = (int)head;
        *(int*)((nint)head + 4) = (int)head;
        *(int*)((nint)head + 8) = (int)head;
        *(sbyte*)((nint)head + 12) = 1;
        *(sbyte*)((nint)head + 13) = 1;
        return head;
    }

    /// <summary>
    /// Frees the raw node memory without destroying a string. A zero slot means there is nothing to
    /// free.
    /// </summary>
    internal static unsafe void FreeHeldStringNode(std.aib* holder) {
        uint node = (uint)(*(int*)((nint)holder + 4));
        if (node != 0u) {
            delete((void*)node, 20u);
        }
    }

    internal static unsafe std.ahx* GetStringComparator(std.ahp* tree) {
        return (std.ahx*)tree;
    }

    /// <summary>
    /// 214748364 × 20 = 4294967280, the largest node count whose byte size fits in 32 bits.
    /// </summary>
    internal static unsafe uint GetStringTreeMaxSize(std.ahp* tree) {
        return 214748364u;
    }

    internal static unsafe ATL.hf* MoveString(ATL.hf* value) {
        return value;
    }

    /// <summary>
    /// A negative lwc result means left sorts before right. IsStringLess applies the same rule
    /// without a comparator.
    /// </summary>
    internal static unsafe bool CompareStrings(std.ahx* comparator, ATL.hf* left, ATL.hf* right) {
        return lwc(left, lvw((ATL.iv*)right)) < 0;
    }

    internal static unsafe std.ahs** UnfancyStringNodePointer(std.ahs** pointer) {
        return pointer;
    }

    internal static unsafe void CopyStringNodePointer(std.ahs** target, std.ahs** source) {
        *(int*)target = *(int*)source;
    }

    /// <summary>
    /// Same pattern as AllocateHeldNode, for one 20-byte string node.
    /// </summary>
    internal static unsafe void AllocateHeldStringNode(std.aib* holder) {
        *(int*)((nint)holder + 4) = 0;
        std.ahv* allocator = (std.ahv*)(*(int*)holder);
        *(int*)((nint)holder + 4) = (int)AllocateStringNodes(allocator, 1u);
    }

    internal static unsafe std.aib* ConstructStringNodeHolder(std.aib* holder, std.ahv* allocator) {
        *(int*)holder = (int)allocator;
        *(int*)((nint)holder + 4) = 0;
        return holder;
    }

    internal static unsafe std.ahx* GetComparatorFromStringPair(std.aia* pair) {
        return (std.ahx*)pair;
    }

    internal static unsafe std.aht* ConstructStringTreeValues(std.aht* values) {
        *(int*)values = 0;
        *(int*)((nint)values + 4) = 0;
        return values;
    }

    internal static unsafe uint GetStringAllocatorMaxSize(std.ahv* allocator) {
        return 214748364u;
    }

    internal static unsafe std.ahs* AllocateStringNodes(std.ahv* allocator, uint count) {
        if (count > 214748364u) {
            gip();
        }
        uint byteCount = count * 20u;
        void* block;
        if (byteCount == 0u) {
            block = null;
        } else if (byteCount >= 4096u) {
            block = giq(byteCount);
        } else {
            block = @new(byteCount);
        }
        return (std.ahs*)block;
    }

    internal static unsafe std.ahv* ForwardStringAllocator(std.ahv* allocator) {
        return allocator;
    }

    internal static unsafe std.ahv* GetStringTreeAllocatorConst(std.ahp* tree) {
        return (std.ahv*)tree;
    }

    internal static unsafe bool IsStringLess(ATL.hf* first, ATL.hf* second) {
        return lwc(first, lvw((ATL.iv*)second)) < 0;
    }

    internal static unsafe std.ahs** AddressOfStringNodePointer(std.ahs** pointer) {
        return pointer;
    }

    /// <summary>
    /// GetStringNodeBytes(10) returns 200.
    /// </summary>
    internal static uint GetStringNodeBytes(uint count) {
        if (count > 214748364u) {
            gip();
        }
        return count * 20u;
    }

    internal static unsafe std.ahv* GetStringPairAllocatorConst(std.aid* pair) {
        return (std.ahv*)pair;
    }

    /// <summary>
    /// Another placement pair, selected by its tag type, that behaves like the overloads above.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* place, bl.__clr_placement_new_t tag) {
    }

    internal static unsafe void* @new(uint size, void* place, bl.__clr_placement_new_t tag) {
        return place;
    }

    /// <summary>
    /// Reads the 64-bit field at offset 24.
    /// </summary>
    internal static unsafe long GetBackupProgressValue(CShareFileBackupProgress* progress) {
        return *(long*)((nint)progress + 24);
    }

    /// <summary>
    /// Returns its argument, and ReleaseDbHelper does nothing, so the pair has no effect.
    /// </summary>
    internal static unsafe CShareDBHelper* GetDbHelper(CShareDBHelper* helper) {
        return helper;
    }

    internal static unsafe void ReleaseDbHelper(CShareDBHelper* helper) {
    }
}
